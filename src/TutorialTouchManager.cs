/*
 * Tells taps from drags in the tutorial and raycasts taps into the 3D scene. A tap on a BODY
 * collider advances its parent's touchCount, and each count runs one tutorial step with effects,
 * sounds, motion and TutorialScript calls. The ninth tap spawns hearts and removes the character.
 * canSwipe is set by a heart press and cleared here on release.
 */
using UnityEngine;

public class TutorialTouchManager : SingletonMonoBehaviour<TutorialTouchManager>
{
    [ReadOnly]
    public bool canSwipe;               // ドラッグ中かどうか
    [ReadOnly]
    public GameObject selectedGameObject;   // 選択しているオブジェクト
    [ReadOnly]
    public Vector3 touchDownPos;
    bool moving;
    public GameObject Particle_shock;
    public GameObject Particle_sweat;
    public GameObject Particle_smoke;
    public GameObject Particle_spray;
    public GameObject Heart_prefab;
    public GameObject HeartBox;

    // Update is called once per frame
    void Update()
    {
        //UIを触ってたら通さない
        if (SystemManager.IsHitUI())
        {
            // A release over UI still runs the release reset, as a move, so it selects nothing.
            if (!Input.GetMouseButtonUp(0)) return;
            // A press over UI sets nothing here, so touchDownPos can still hold an older press
            // point.
            moving = true;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // マウスのクリック開始地点のx,y座標を取得
            touchDownPos = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            //スワイプ中判定
            if (Vector3.Distance(touchDownPos, Input.mousePosition) > 5f)
                moving = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (!moving)
            {
                GetClickObj();
            }

            moving = false;
            // Clearing canSwipe ends heart slide collection when the finger lifts.
            canSwipe = false;
        }
    }

    void GetClickObj()  // マウスクリックしたオブジェクト判定
    {
        // クリックした位置からRayを飛ばし、 Rayの当たったオブジェクトを取得
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();

        // Only colliders within 100 units are hit. A hit that isn't named BODY still becomes the
        // selection but triggers nothing.
        if (Physics.Raycast(ray, out hit, 100.0f))
        {
            selectedGameObject = hit.collider.gameObject;
            //もし胴体なら
            if (selectedGameObject.name == "BODY")
            {
                //ポケル胴体を触るとき
                TouchPockle();
            }
        }
        else
        {
            selectedGameObject = null;                //空を触ってたら選択解除
        }
    }

    private void LookAtCam()
    {
        // Reads selectedGameObject, which GetClickObj sets on the same tap just before TouchPockle
        // runs.
        var degPocle = selectedGameObject.transform.eulerAngles.y;
        var degCam = Camera.main.transform.eulerAngles.y;
        // Both angles are in 0–360, so the raw value lies between -180 and 540. One subtraction
        // brings it into -180 to 180. Example: Pockle 30, camera 90 gives 240, which becomes -120.
        var degDis = 180 - degPocle + degCam;

        if (degDis > 180)
        {
            degDis -= 360;
        }

        var userObj = selectedGameObject.transform.parent.gameObject;

        userObj.GetComponent<TutorialCharacterMotion>().speed = 0;
        userObj.GetComponent<TutorialCharacterMotion>().direction = degDis;
    }

    void TouchPockle()
    {
        GameObject userObj = selectedGameObject.transform.parent.gameObject;
        // A tap on GOD returns before touchCount rises, so it never advances the steps.
        if (userObj.name == "GOD") { Debug.Log("Godにタッチ"); return; }

        var cameraObj = Camera.main.transform.parent.gameObject;
        cameraObj.GetComponent<TutorialMoveCamera>().targetPockle = userObj;

        // The count rises first, so the first tap runs case 1. Counts above 9 match no case and do
        // nothing.
        userObj.GetComponent<TutorialCharacterMotion>().touchCount++;

        // Read before case 9 destroys the object.
        var heartAmount = userObj.GetComponent<TutorialCharacterMotion>().myPockleHeart;

        switch (userObj.GetComponent<TutorialCharacterMotion>().touchCount)
        {
            case 1:
                TutorialScript.Instance.PickPockle_1();

                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck1);

                createParticle(Particle_shock, userObj, 1);

                iTween.ShakeScale(userObj, iTween.Hash("amount", Vector3.one * 0.02f, "time", 0.8f));

                userObj.GetComponent<TutorialCharacterMotion>().locomotion.Do(0, -120);

                break;
            case 2:
                userObj.GetComponent<TutorialCharacterMotion>().locomotion.Do(0, -90);

                // Cases 2 to 4 differ in turn value and sweat amount (15, 30, 50).
                createParticle(Particle_sweat, userObj, 15);

                TutorialScript.Instance.PickPockle_2();

                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck4);

                iTween.ShakeScale(userObj, iTween.Hash("amount", Vector3.one * 0.02f, "time", 0.8f));

                break;
            case 3:
                userObj.GetComponent<TutorialCharacterMotion>().locomotion.Do(0, 140);

                createParticle(Particle_sweat, userObj, 30);

                TutorialScript.Instance.PickPockle_2();

                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck4);

                iTween.ShakeScale(userObj, iTween.Hash("amount", Vector3.one * 0.02f, "time", 0.8f));

                break;
            case 4:
                userObj.GetComponent<TutorialCharacterMotion>().locomotion.Do(0, -140);

                createParticle(Particle_sweat, userObj, 50);

                TutorialScript.Instance.PickPockle_2();

                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck4);

                iTween.ShakeScale(userObj, iTween.Hash("amount", Vector3.one * 0.02f, "time", 0.8f));

                break;
            case 5:
                TutorialScript.Instance.PickPockle_3();

                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_delete1);

                createParticle(Particle_smoke, userObj, 1);

                // Moves the character to a fixed local spot and resets its rotation, and frees the
                // camera.
                userObj.transform.localPosition = new Vector3(6.94f, 3f, 2.06f);

                userObj.transform.localEulerAngles = new Vector3(0, 0, 0);

                selectedGameObject = null;
                cameraObj.GetComponent<TutorialMoveCamera>().targetPockle = null;
                break;
            case 6:
                // The tap that reaches count 6 has just selected this body again, so LookAtCam has
                // a selection to read.
                LookAtCam();

                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck1);

                TutorialScript.Instance.isHandTutorial = false;
                TutorialScript.Instance.Found2ndPockle();
                break;
            case 7:
            case 8:
                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_spray);

                createParticle(Particle_spray, userObj, 20);

                iTween.ShakeScale(userObj, iTween.Hash("amount", Vector3.one * 0.02f, "time", 0.8f));

                break;
            case 9:
                SoundManager.Instance.PlaySE(SoundManager.Instance.SE_delete1);

                createParticle(Particle_smoke, userObj, 1);

                // Spawns one heart per myPockleHeart; zero or less spawns none.
                createHeart(heartAmount);

                Destroy(userObj);

                selectedGameObject = null;
                cameraObj.GetComponent<TutorialMoveCamera>().targetPockle = null;
                TutorialScript.Instance.CompleteMission();
                break;
        }
    }

    public void createParticle(GameObject particle_obj, GameObject parent_obj, int value)
    {
        GameObject particle;
        // The particle system is not parented; it is placed 0.1 units above the target's position.
        particle = Instantiate(particle_obj);

        particle.transform.position = parent_obj.transform.position + Vector3.up * 0.1f;
        particle.GetComponent<ParticleSystem>().Simulate(0);
        particle.GetComponent<ParticleSystem>().Play();
        // value caps how many particles can be alive at once.
        particle.GetComponent<ParticleSystem>().maxParticles = value;
    }

    //ハートを生成
    void createHeart(int value)
    {
        for(int i = 1; i <= value; i++)
        {
            GameObject heart;

            heart = Instantiate(Heart_prefab);

            // worldPositionStays false keeps the prefab's local layout under HeartBox.
            heart.transform.SetParent(HeartBox.transform, false);

            //アスペクト補正
            float offset = 640f / Screen.height;
            //画面サイズを取得（アスペクト比補正付き）
            float x1 = (Screen.width * offset) - 200;
            float y1 = (Screen.height * offset) - 200;

            //ランダム座標指定
            float x = Random.Range(-x1 / 2, x1 / 2);
            // Example: a 1136x640 screen gives a 936x440 area, so x lies in ±468 and y in ±220.
            // This keeps hearts 100 units inside each edge.
            float y = Random.Range(-y1 / 2, y1 / 2);

            //現在の座標からx,y座標へ0.5秒かけて移動 
            iTween.MoveTo(heart, iTween.Hash(
                "x", x, "y", y, "easeType", "easeInOutQuad",
                "Time", 0.5, "islocal", true));

            //少し大きくしながら揺らす
            iTween.ShakeScale(heart, iTween.Hash("amount", Vector3.one * 1f));
        }
    }
}
