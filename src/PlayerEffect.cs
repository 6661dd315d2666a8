/*
 * Links sound and particle effects to the player's rigidbody speed: the contrail material's alpha
 * follows an AnimationCurve and the first AudioSource's pitch and volume follow speed. Obstacle or
 * enemy collisions play hitSE on the second AudioSource and spawn hitStar. jet and hoop play the
 * acceleration sound and the two child particle systems.
 */
using UnityEngine;

public class PlayerEffect : MonoBehaviour
{
    public AudioClip acceleration;
    public AnimationCurve contrailAlpha;
    public Material contrailMaterial;
    public GameObject hitStar;
    public AudioClip hitSE;


    public float maxVolumeVelocity = 10.0f;
    public float pitchPerVelocity = 0.01f;
    public float maxContrailVelocity = 300.0f;


    AudioSource[] audios;
    Color currentColor;
    ParticleSystem sonic;
    ParticleSystem stars;


    // Use this for initialization
    void Start()
    {
        audios = GetComponents<AudioSource>();
        currentColor = contrailMaterial.GetColor("_TintColor");
        // Alpha 0 hides the contrail until the first Update sets it from speed.
        currentColor.a = 0;
        contrailMaterial.SetColor("_TintColor", currentColor);

        // パーティクル取得
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        // Relies on the order GetComponentsInChildren returns: first is sonic, second is stars.
        sonic = particles[0];
        stars = particles[1];
        if (!sonic)
        {
            Debug.LogError("Not exist HoopBeam");
        }
    }

    void Update()
    {
        if (LevelManager.pause || LevelManager.cut)
        {
            audios[0].volume = 0;
            return;
        }

        // Speed is divided by maxContrailVelocity, e.g. 150 of 300 samples the curve at 0.5.
        currentColor.a = contrailAlpha.Evaluate(rigidbody.velocity.magnitude / maxContrailVelocity);
        contrailMaterial.SetColor("_TintColor", currentColor);

        // Past 12 s playback jumps back to 1 s, looping that section.
        if (audios[0].time > 12)
            audios[0].time = 1;


        // Target pitch is speed*pitchPerVelocity (speed 100 gives 1.0); volume hits its 0.5 cap at
        // speed 5 with the default maxVolumeVelocity.
        audios[0].pitch = Mathf.Lerp(audios[0].pitch, rigidbody.velocity.magnitude * pitchPerVelocity, Time.deltaTime);
        audios[0].volume = Mathf.Min(0.5f, rigidbody.velocity.magnitude / maxVolumeVelocity);
    }

    void OnCollisionEnter(Collision c)
    {
        switch (c.gameObject.tag)
        {
            case "Obstacle":
            case "Enemy":
                // audios[1] is shared with jet, so a hit cuts off a playing acceleration sound and
                // the reverse.
                audios[1].clip = hitSE;
                audios[1].loop = false;
                audios[1].Play();
                Instantiate(hitStar, c.contacts[0].point + c.contacts[0].normal, Quaternion.identity);
                break;
        }
    }

    void jet()
    {
        audios[1].clip = acceleration;
        audios[1].loop = false;
        audios[1].Play();
        if (sonic)
        {
            sonic.Play();
        }
    }

    void hoop()
    {
        if (stars)
        {
            stars.Play();
        }
    }
}
