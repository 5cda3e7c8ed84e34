/*
 * Binds a Slider to a stored BGM or sound-effect volume, chosen by isBGM. Start restores any saved
 * value and its percent label, then registers a listener that saves each change and refreshes the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

//音量を保存の上音を鳴らす。すぐ鳴る。
public class VolumeChanger : MonoBehaviour
{
    public bool isBGM;
    public Text volumeText;

    // Use this for initialization
    void Start()
    {
        Slider _slider = GetComponent<Slider>();
        if (isBGM)
        {
            if (PlayerPrefs.HasKey("SETTING_BGM_VOLUME"))
            {
                // Restoring happens before the listener is added, so setting the value here
                // neither resaves it nor plays a sound.
                _slider.value = PlayerPrefs.GetFloat("SETTING_BGM_VOLUME");
                // The stored value is truncated to an int before scaling, so 7.4 shows as "70%".
                volumeText.text = (int)PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 10 + "%";
            }
            _slider.onValueChanged.AddListener((value) =>
            {
                PlayerPrefs.SetFloat("SETTING_BGM_VOLUME", value);
                // The slider value is scaled by 0.1, so 10 on the slider gives volume 1.0 and 5
                // gives 0.5.
                SoundManager.Instance.audioBGM.volume = value * 0.1f;
                volumeText.text = (int)PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 10 + "%";
            });
        }
        else
        {
            if (PlayerPrefs.HasKey("SETTING_SE_VOLUME"))
            {
                _slider.value = PlayerPrefs.GetFloat("SETTING_SE_VOLUME");
                volumeText.text = (int)PlayerPrefs.GetFloat("SETTING_SE_VOLUME") * 10 + "%";
            }
            _slider.onValueChanged.AddListener((value) =>
            {
                PlayerPrefs.SetFloat("SETTING_SE_VOLUME", value);
                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck1);
                volumeText.text = (int)PlayerPrefs.GetFloat("SETTING_SE_VOLUME") * 10 + "%";
            });
        }
    }
}
