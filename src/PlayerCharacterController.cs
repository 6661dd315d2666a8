/*
 * Reads stick, Boost and Brake input each frame and passes movement to MyCharacterController. It
 * drives the Animator's blend values and runs a hold-to-enter stab mode, which also switches the
 * main camera between auto and manual turning through SendMessage. It lowers LevelManager.energy
 * on a timer whose period depends on level and chain, and by damageEnergy on hits from obstacles
 * or enemies. While the chain is at or above LevelManager.auraChain it shows the aura particles
 * and ambient light. Update relies on the references Start caches.
 */
using UnityEngine;

public class PlayerCharacterController : MonoBehaviour
{
    public Material material;

    /// <summary>
    /// Seconds Boost must be held to enter stab mode; the same timer counts back down after
    /// release, so stab also ends this long after letting go.
    /// </summary>
    public float changeStabTime = 0.5f;
    public float minReducePeriod = 0.2f;    // エネルギー減少間隔最小値[s]
    public float maxReducePeriod = 2;       // エネルギー減少間隔最大値[s]
    public int damageEnergy = 30;           // 被ダメージ時のエネルギー減少量

    /// <summary>
    /// Paired with auto so each mode change reaches MyCharacterController and the camera once, not
    /// every frame; auto starts false, so the first non-stab frame sends setAutoMode.
    /// </summary>
    private bool stab;
    private bool auto;
    private float jetButtonTimer;
    private MyCharacterController myCharacterController;
    private Camera mainCamera;
    private float aniPitch;
    private Animator animator;
    private float eReduceTimer;     // 減少量計算用タイマー
    private ParticleSystem aura;
    private ParticleSystem auraStart;


    void OnCollisionEnter(Collision c)
    {
        switch (c.gameObject.tag)
        {
            case "Obstacle":
            case "Enemy":
                // SendMessage calls a method named damage on each script of this GameObject,
                // passing the contact normal.
                SendMessage("damage", c.contacts[0].normal);
                break;
        }
    }


    // Use this for initialization
    void Start()
    {
        myCharacterController = GetComponent<MyCharacterController>();
        if (!myCharacterController)
        {
            Debug.LogError("Add script 'MyCharacterController'.");
        }
        mainCamera = Camera.main;
        if (!mainCamera)
        {
            Debug.LogError("Not exist main camera.");
        }
        animator = GetComponent<Animator>();
        // 環境光の値を調整
        if (material)
        {
            material.SetFloat("_AmbientInt", 0);
        }
        // パーティクル取得
        aura = transform.Find("Aura").gameObject.particleSystem;
        auraStart = transform.Find("AuraStart").gameObject.particleSystem;
    }


    // 被ダメージ時に呼ばれる関数(OnCollisionEnterの中で呼ばれてる)
    void damage()
    {
        // エネルギー減少
        if (!LevelManager.free)
            LevelManager.energy -= damageEnergy;
        // ダメージアニメーション
        if (animator)
            animator.SetBool("Damage", true);
        Debug.Log("Damaged");
    }


    // Update is called once per frame
    void Update()
    {
        // ポーズ中は復帰
        if (LevelManager.pause || LevelManager.cut)
            return;

        float hInput = Input.GetAxis("Horizontal");
        float vInput = Input.GetAxis("Vertical");

        myCharacterController.inputAxis(hInput, vInput);
        // Stick magnitude, e.g. h 0.3 and v 0.4 give 0.5; anything under minInput counts as no
        // input for the animator and for clearing the Stab flag.
        float inputMag = Mathf.Sqrt(Mathf.Pow(hInput, 2) + Mathf.Pow(vInput, 2));
        if (inputMag < myCharacterController.minInput)
        {
            inputMag = 0;
        }

        // モデルアニメーションのブレンド値をコントローラーの値から決定
        if (animator)
        {
            // Eases toward the inverted vertical input with t = deltaTime*2, about 3% of the gap
            // per frame at 60 fps, so the pitch pose lags the stick.
            aniPitch = Mathf.Lerp(aniPitch, -1 * vInput, Time.deltaTime * 2);
            animator.SetFloat("Input", inputMag);
            animator.SetFloat("Rool", hInput);
            animator.SetFloat("Pitch", aniPitch);
        }

        // Stab
        if (Input.GetButtonDown("Boost") && LevelManager.energy > 0)
        {
            animator.SetBool("Jet", true);
        }
        if (Input.GetButton("Boost"))
        {
            // Capped at changeStabTime, so the countdown after release never takes longer than
            // that.
            jetButtonTimer += Time.deltaTime;
            if (jetButtonTimer > changeStabTime)
            {
                jetButtonTimer = changeStabTime;

            }
        }
        else if (!stab)
        {
            // A tap released before stab begins starts over from zero.
            jetButtonTimer = 0;
        }
        else
        {
            jetButtonTimer -= Time.deltaTime;
            if (jetButtonTimer < 0)
            {
                jetButtonTimer = 0;
            }
        }

        // With changeStabTime 0.5, holding 0.5 s enters stab; releasing keeps stab another 0.5 s
        // while the timer drains. TurnRight and TurnLeft turn the camera only during stab.
        if (jetButtonTimer >= changeStabTime || stab)
        {
            if (!stab)
            {
                myCharacterController.setStab();
                stab = true;
                if (animator)
                    animator.SetBool("Stab", true);
            }
            if (auto)
            {
                mainCamera.SendMessage("resetAutoMode");
                auto = false;
            }

            if (Input.GetButtonDown("TurnRight"))
            {
                mainCamera.SendMessage("turnRight");
            }
            if (Input.GetButtonDown("TurnLeft"))
            {
                mainCamera.SendMessage("turnLeft");
            }
        }
        if (jetButtonTimer <= 0 || !stab)
        {
            if (stab)
            {
                myCharacterController.setNonStab();
                stab = false;
            }
            if (!auto)
            {
                mainCamera.SendMessage("setAutoMode");
                auto = true;
            }
        }

        // The Stab animation flag clears only once the stick moves past minInput, so the pose
        // holds after stab ends until the player steers.
        if (!stab && inputMag > 0 && animator)
        {
            animator.SetBool("Stab", false);
        }

        // Brake
        if (Input.GetButton("Brake"))
        {
            myCharacterController.brake();
            if (animator)
                animator.SetBool("Brake", true);
        }
        else
        {
            if (animator)
                animator.SetBool("Brake", false);
        }


        // エネルギー減少処理
        float reducePeriod;
        if (LevelManager.lv <= 1)
        {
            reducePeriod = maxReducePeriod;
        }
        else
        {
            // Period is chain/auraChain clamped to the limits: with auraChain 20, chain 10 gives
            // 0.5 s, chain 0 gives the fastest drain at minReducePeriod.
            reducePeriod = Mathf.Clamp((float)LevelManager.chain / (float)LevelManager.auraChain, minReducePeriod, maxReducePeriod);
        }
        eReduceTimer += Time.deltaTime;
        if (eReduceTimer >= reducePeriod)
        {
            if (!LevelManager.free)
                LevelManager.energy--;
            // Reset rather than subtracted, so time past the period is dropped.
            eReduceTimer = 0;
        }
        // オーラの表示
        if (LevelManager.chain >= LevelManager.auraChain)
        {
            if (material)
            {
                material.SetFloat("_AmbientInt", 1);
            }
            // AuraStart plays only while the aura is not yet playing, on the frame the aura turns
            // on.
            if (auraStart && !aura.isPlaying)
            {
                auraStart.Play();
            }
            if (aura && !aura.isPlaying)
            {
                aura.Play();
            }
        }
        else
        {
            // Ambient light returns to 0 only after the stopped aura's remaining particles have
            // died.
            if (material && !aura.IsAlive())
            {
                material.SetFloat("_AmbientInt", 0);
            }
            if (aura && aura.isPlaying)
            {
                aura.Stop();
            }
        }
    }
}
