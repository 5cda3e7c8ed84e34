/*
 * Shows the frame rate in a UI text and colors its background by speed band. Update counts frames
 * and turns the count into frames per second about every half second. The text and color are set
 * every frame from the latest result.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSChecker : MonoBehaviour
{
  // Updateされる間隔
  private const float fpsMeasurePeriod = 0.5f;
  // テキスト表記
  private const string display = "{0} FPS";
  // FPSのテキスト
  public Text FPSText;
  // テキスト背景
  public Image backImage;
  public Color blueColor;
  public Color greenColor;
  public Color yellowColor;
  public Color redColor;
  public Color blackColor;
  // Updateされた回数
  private int m_FpsAccumulator = 0;
  // 次のアップデートタイミング
  private float m_FpsNextPeriod = 0;
  // 現在のFPS
  private int m_CurrentFps;

  private void Update ()
  {
    m_FpsAccumulator ++;

    if ( Time.realtimeSinceStartup > m_FpsNextPeriod )
    {
      // Dividing the count by the 0.5 second period gives frames per second, so 30 frames counted
      // gives 60 FPS.
      m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);
      m_FpsAccumulator = 0;
      m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
    }
    FPSText.text = string.Format(display, m_CurrentFps);
    // FPSに応じて背景の色を変更
    if (m_CurrentFps >= 60){
      backImage.color = blueColor;
    }else if(m_CurrentFps >= 50){
      backImage.color = greenColor;
    }else if(m_CurrentFps >= 40){
      backImage.color = yellowColor;
    }else if(m_CurrentFps >= 30){
      backImage.color = redColor;
    }else{
      backImage.color = blackColor;
    }
  }
}
