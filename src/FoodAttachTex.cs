/*
 * Shows a food item only once the stored player level reaches foodLevel. Start gives it its
 * material, a random spin rate and a localized label on the parent's Name/Text, and Update then
 * spins it each frame.
 */
using UnityEngine;

public class FoodAttachTex : MonoBehaviour
{

    public string foodName;
    public string foodName_en;
    private int level;
    public int foodLevel;
    public Material foodMat;
    private float rotX;
    private float rotY;
    private float rotZ;

	// Use this for initialization
	void Start () {
        // The level is read only once, so a later level change neither reveals nor hides the food
        // until Start runs again.
        level = DataManager.Instance.level;
        if (level >= foodLevel)
        {
            // Each axis gets 0 to 60 degrees per second, so at 30 on X the object turns 0.5
            // degrees in a 60 fps frame.
            rotX = Random.Range(0f, 60f);
            rotY = Random.Range(0f, 60f);
            rotZ = Random.Range(0f, 60f);
            transform.GetComponent<Renderer>().material = foodMat;

            if (PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.ja || PlayerPrefs.GetInt("KEY_LANGUAGE") == (int)Constant.Language.tw)
            {
                transform.parent.FindChild("Name/Text").GetComponent<UnityEngine.UI.Text>().text = foodName;
            }
            else
            {
                transform.parent.FindChild("Name/Text").GetComponent<UnityEngine.UI.Text>().text = foodName_en;
            }
        }
	}
    void Update()
    {
        if (level >= foodLevel)
        {
            transform.Rotate(rotX * Time.deltaTime, rotY * Time.deltaTime,rotZ * Time.deltaTime);
        }
    }
}
