/*
 * Reveals the result screen in stages at the times in timing: score, level, max chain, rank, then
 * the second Text. A timer built from the system clock drives the stages, and SE[1] rings once per
 * stage. The score counts up while SE[0] loops, and a button skips the count-up. Once the rank
 * shows, Boost restarts the level and Brake returns to the title. The text is rebuilt from
 * LevelManager every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Result : MonoBehaviour
{
    public GameObject navigator;
    /// <summary>
    /// Seconds, expected increasing: [0] ends the score count-up, [1] level, [2] max chain, [3]
    /// rank, [4] second text.
    /// </summary>
    public float[] timing = new float[5];               // 各文字が表示される時間
    public AudioClip[] SE = new AudioClip[2];           // 効果音

    private Text text;
    private Text text2;
    private float timer;                                // 計算用タイマー
    private int now;                                    // 現在表示されている項目
    /// <summary>
    /// [0] is this frame's clock reading, [1] the previous one, both as seconds within the minute.
    /// </summary>
    private float[] dTime = new float[2]; 


	// Use this for initialization
	void Start ()
    {
        text = GetComponentsInChildren<Text>()[0];
	    text.text = "          Result\n";
        text2 = GetComponentsInChildren<Text>()[1];
        text2.enabled = false;
	}

    void OnEnable()
    {
        // 現在の時刻の取得
        dTime[1] = System.DateTime.Now.Second + System.DateTime.Now.Millisecond / 1000.0f;

        // ナビゲータを消去
        if (LevelManager.energy <= 0 && navigator)
            Destroy(navigator);
    }

    // Update is called once per frame
    void Update()
    {
        // The timer comes from DateTime, not Time.deltaTime, so Unity's time scale does not affect
        // it.
        dTime[0] = System.DateTime.Now.Second + System.DateTime.Now.Millisecond / 1000.0f;
        float deltaTime = dTime[0] - dTime[1];
        // Seconds wrap each minute: 59.9 then 0.1 gives -59.8, plus 60 is 0.2.
        if (deltaTime < 0)
            deltaTime += 60;
        timer += deltaTime;
        dTime[1] = dTime[0];
        string s = "          Result\n";


        // 早送り
        if ((LevelManager.score < 1000 || Input.GetButtonDown("Boost") || Input.GetButtonDown("Brake") || Input.GetButtonDown("Pause"))
            && timer < timing[0])
        {
            // The timer lands exactly on timing[0], so the strict > check below rings the first
            // stage on the next frame.
            timer = timing[0];
        }
        // SE
        else if (timer < timing[0] && !GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().clip = SE[0];
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }

        // Lerp clamps its factor: timing[0] 2 s, timer 1 s, score 50000 shows 25000.
        int sc = (int)Mathf.Lerp(0, LevelManager.score, timer / timing[0]);
        s += string.Format("Score : {0:D8}\n", sc);
        if (timer > timing[0] && now < 1)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().PlayOneShot(SE[1]);
            now++;
        }

        if (timer > timing[1])
        {
            s += string.Format("Lv. : {0:D2}\n", LevelManager.lv);
            if (now < 2)
            {
                GetComponent<AudioSource>().PlayOneShot(SE[1]);
                now++;
            }
        }
        if (timer > timing[2])
        {
            s +=  string.Format("Max Chain : {0}\n\n", LevelManager.maxChain);
            if (now < 3)
            {
                GetComponent<AudioSource>().PlayOneShot(SE[1]);
                now++;
            }
        }
        if (timer > timing[3])
        {
            // Both bars must be met, checked from S down: score 120000 with max chain 12 misses A
            // and gets B.
            if (LevelManager.score >= 150000 && LevelManager.maxChain >= 30)
            {
                s += "Rank : S\n\n";
            }
            else if (LevelManager.score >= 100000 && LevelManager.maxChain >= 15)
            {
                s += "Rank : A\n\n";
            }
            else if (LevelManager.score >= 50000 && LevelManager.maxChain >= 10)
            {
                s += "Rank : B\n\n";
            }
            else if (LevelManager.score >= 10000 && LevelManager.maxChain >= 5)
            {
                s += "Rank : C\n\n";
            }
            else
            {
                s += "Rank : D\n\n";
            }
            if (Input.GetButtonDown("Boost"))
            {
                LevelManager.resetLevel();
            }
            if (Input.GetButtonDown("Brake"))
            {
                LevelManager.returnTitle();
            }
            if (now < 4)
            {
                GetComponent<AudioSource>().PlayOneShot(SE[1]);
                now++;
            }
        }
        if (timer > timing[4])
        {
            text2.enabled = true;
        }


        text.text = s;
    }
}
