using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TitleManager : MonoBehaviour
{
    public AudioClip decideSE1;
    public AudioClip decideSE2;

    public float titleTime = 1;         // タイトル表示時間[s]

    Image titleImage;
    GameObject text;

    GameObject b_Main;
    GameObject b_Free;
    GameObject b_HowTo;
    GameObject b_Credit;
    GameManager gameManager;

    Image howToImage;
    Text vText;
    Text cText;
    Text credit;

    float timer;
    /// <summary>
    /// Never cleared here, so the fade and prompt run once.
    /// </summary>
    bool pushed;

	// Use this for initialization
	void Start ()
    {
        titleImage = transform.Find("TitleImage").gameObject.GetComponent<Image>();
        titleImage.color = Color.clear;
        titleImage.enabled = true;
        text = transform.Find("PushText").gameObject;
        text.SetActive(false);
        b_Main = transform.Find("B_Main").gameObject;
        b_Main.SetActive(false);
        b_Free = transform.Find("B_Free").gameObject;
        b_Free.SetActive(false);
        b_HowTo = transform.Find("B_HowTo").gameObject;
        b_HowTo.SetActive(false);
        b_Credit = transform.Find("B_Credit").gameObject;
        b_Credit.SetActive(false);
        howToImage = transform.Find("HowToImage").gameObject.GetComponent<Image>();
        if (!howToImage)
        {
            Debug.LogError("'HowToImage' is not exists.");
        }
        howToImage.enabled = false;
        GameObject obj = GameObject.FindWithTag("GameManager");
        if (obj)
        {
            gameManager = obj.GetComponent<GameManager>();
        }
        else
        {
            Debug.LogError("Not exit 'GameManager'.");
        }
        vText = transform.Find("VersionText").gameObject.GetComponent<Text>();
        cText = transform.Find("CopyrightText").gameObject.GetComponent<Text>();
        credit = transform.Find("CreditText").gameObject.GetComponent<Text>();
        credit.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        timer += Time.deltaTime;
        // The prompt shows from titleTime, but a press counts only once the timer is strictly past
        // it.
        text.SetActive(timer >= titleTime && !pushed);
        if (!pushed && timer > titleTime)
        {
            if (Input.GetButtonDown("Boost") || Input.GetButtonDown("Brake") || Input.GetButtonDown("Pause")
                || Input.GetMouseButtonDown(0))
            {
                pushed = true;
                b_Main.SetActive(true);
                b_Free.SetActive(true);
                b_HowTo.SetActive(true);
                b_Credit.SetActive(true);
                audio.PlayOneShot(decideSE2);
            }
        }


        if (pushed)
        {
            titleImage.color = Color.gray;
        }
        else
        {
            // Factor capped at 1: titleTime 1 and timer 0.5 give a color halfway from clear to
            // white.
            titleImage.color = Color.Lerp(Color.clear, Color.white, Mathf.Min(timer / titleTime, 1));
            vText.color = Color.Lerp(Color.clear, Color.white, Mathf.Min(timer / titleTime, 1));
            cText.color = Color.Lerp(Color.clear, Color.white, Mathf.Min(timer / titleTime, 1));
        }


        // Brake, Pause or a left click closes the panel and restores the buttons; Boost does not.
        if (howToImage.enabled)
        {
            if (Input.GetButtonDown("Brake") || Input.GetButtonDown("Pause") || Input.GetMouseButtonDown(0))
            {
                b_Main.SetActive(true);
                b_Free.SetActive(true);
                b_HowTo.SetActive(true);
                b_Credit.SetActive(true);
                audio.PlayOneShot(decideSE2);
                howToImage.enabled = false;
            }
        }
        if (credit.enabled)
        {
            if (Input.GetButtonDown("Brake") || Input.GetButtonDown("Pause") || Input.GetMouseButtonDown(0))
            {
                b_Main.SetActive(true);
                b_Free.SetActive(true);
                b_HowTo.SetActive(true);
                b_Credit.SetActive(true);
                audio.PlayOneShot(decideSE2);
                credit.enabled = false;
            }
        }
    }

    public void GoToMain()
    {
        gameManager.freeMode = false;
        StartCoroutine(myLoad("FlySystemTest"));
    }
    
    public void GoToFree()
    {
        // Main and Free differ only in freeMode; both load the same scene.
        gameManager.freeMode = true;
        StartCoroutine(myLoad("FlySystemTest"));
    }

    public IEnumerator myLoad(string scene)
    {
        audio.PlayOneShot(decideSE1);
        // The wait lets decideSE1 play before Application.LoadLevel replaces the scene.
        yield return new WaitForSeconds(1);
        Application.LoadLevel(scene);
        yield return null;
    }

    public void HowTo()
    {
        // Buttons stay hidden while a panel is open; Update restores them on close.
        b_Main.SetActive(false);
        b_Free.SetActive(false);
        b_HowTo.SetActive(false);
        b_Credit.SetActive(false);
        audio.PlayOneShot(decideSE2);
        howToImage.enabled = true;
    }

    public void Credit()
    {
        b_Main.SetActive(false);
        b_Free.SetActive(false);
        b_HowTo.SetActive(false);
        b_Credit.SetActive(false);
        audio.PlayOneShot(decideSE2);
        credit.enabled = true;
    }
}
