using UnityEngine;

public class UVScroll : MonoBehaviour
{

    Renderer texRenderer;
    public float scrollSpeed = 0.1f;

    // Use this for initialization
    void Start()
    {
        texRenderer = transform.GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Mathf.Repeat keeps the offset in [0,1), so it never grows with Time.time.
        float offset = Mathf.Repeat(Time.time * scrollSpeed, 1);
        Vector3 _offset = new Vector3(offset, -offset, 0);
        // This sets sharedMaterial, so every renderer using this material scrolls too.
        texRenderer.sharedMaterial.SetTextureOffset("_MainTex", _offset);
    }
}
