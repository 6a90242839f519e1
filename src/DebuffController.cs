/*
 * Runs the timed life of a status effect that is spawned from a pool or created directly. With
 * _dontHaveDebuff set, it is only a countdown: once swapTimer reaches the ParticleLifeController
 * lifetime, the object is despawned or destroyed. Otherwise, two icons swap once a second and an
 * optional progress bar shrinks. Once 4 seconds of life remain, both icons cross-fade until a
 * tween callback removes the object. Start locates the children and materials that Update and
 * OnSpawned depend on, so both modes need a ParticleLifeController on the same object.
 */
using UnityEngine;
using DG.Tweening;


public class DebuffController : MonoBehaviour {

    /// <summary>
    /// Chooses the mode. When set, none of the child lookups happen, and the icon and progress
    /// fields stay unset.
    /// </summary>
    public bool _dontHaveDebuff = false;
    private GameObject debuff_1, debuff_2;
    private Transform progress;
    /// <summary>
    /// Drives the one-second icon swap in the full mode, and serves as the whole lifetime clock
    /// when _dontHaveDebuff is set.
    /// </summary>
    private float swapTimer;
    /// <summary>
    /// Counts up to the start of the fade. A value of -1 marks that the fade has already begun.
    /// </summary>
    private float elapsedTime;
    private float timeLeft;
    private float totalTime;
    private Material debuffMaterial1_1, debuffMaterial1_2;
    private Material debuffMaterial2_1, debuffMaterial2_2;

	// Use this for initialization
	void Start () {

        if (_dontHaveDebuff)
        {
            totalTime = GetComponent<ParticleLifeController>().lifeTime;
        }
        else
        {
            debuff_1 = transform.FindChild("Debuff_1").gameObject;
            debuff_2 = transform.FindChild("Debuff_2").gameObject;
            // The progress bar is optional. Without it, timeLeft is not counted down.
            if (transform.FindChild("Progress") != null)
            {
                progress = transform.FindChild("Progress").FindChild("progress");
            }
            debuff_1.SetActive(true);
            debuff_2.SetActive(false);

            totalTime = GetComponent<ParticleLifeController>().lifeTime;

            timeLeft = totalTime;

            debuffMaterial1_1 = debuff_1.GetComponent<SpriteRenderer>().material;
            debuffMaterial1_2 = debuff_1.transform.FindChild("des").GetComponent<SpriteRenderer>().material;
            debuffMaterial2_1 = debuff_2.GetComponent<SpriteRenderer>().material;
            debuffMaterial2_2 = debuff_2.transform.FindChild("des").GetComponent<SpriteRenderer>().material;
        }
	}

    // The pool spawns a used object again without running Start, so the timers, the icons and the
    // first icon's faded alpha start over here.
    void OnSpawned()
    {
        swapTimer = 0;
        elapsedTime = 0;
        Start();
        if (!_dontHaveDebuff)
        {
            debuffMaterial1_1.color = new Color(1, 1, 1, 1);
            debuffMaterial1_2.color = new Color(1, 1, 1, 1);
        }
    }
	
	// Update is called once per frame
	void Update () {
        swapTimer += Time.deltaTime;

        if (!_dontHaveDebuff)
        {
            if (progress != null)
            {
                timeLeft -= Time.deltaTime;
                // The bar's x scale is the fraction of life left. For example, with totalTime 10
                // and 2.5 s gone, it is 0.75.
                progress.localScale = new Vector3(timeLeft / totalTime, 1, 1);
            }

            // The two icons swap once a second, which makes the flicker, until the fade begins.
            if (swapTimer >= 1f && elapsedTime >= 0)
            {
                if (debuff_1.activeSelf)
                {
                    debuff_1.SetActive(false);
                    debuff_2.SetActive(true);
                }
                else
                {
                    debuff_1.SetActive(true);
                    debuff_2.SetActive(false);
                }
                swapTimer = 0;
            }

            // elapsedTime is set to -1 after the fade starts, so the fade is
            // set up only once per spawn.
            if (elapsedTime >= 0)
            {
                // With a lifetime of 10, the fade begins once elapsedTime reaches 6. A lifetime of
                // 4 or less starts the fade on the first frame.
                if (totalTime - elapsedTime <= 4f)
                {
                    elapsedTime = -1;
                    debuff_1.SetActive(true);
                    debuff_2.SetActive(true);

                    // Eight loops of 0.5 s cover the final 4 s. The first icon fades out on each
                    // loop while the second, made transparent first, fades in.
                    debuffMaterial1_1.DOFade(0, 0.5f).SetLoops(8);
                    debuffMaterial1_2.DOFade(0, 0.5f).SetLoops(8);
                    debuffMaterial2_1.color = new Color(1, 1, 1, 0);
                    debuffMaterial2_2.color = new Color(1, 1, 1, 0);
                    debuffMaterial2_1.DOFade(1, 0.5f).SetLoops(8);
                    debuffMaterial2_2.DOFade(1, 0.5f).SetLoops(8).onComplete = () =>
                    {
                        // Removal happens only when the ParticleLifeController asks for it. The
                        // object returns to the pool if the pool spawned it, and is destroyed
                        // otherwise.
                        if (GetComponent<ParticleLifeController>()._destroy)
                        {
                            if (Main.dataLoader.effectPool.IsSpawned(gameObject.transform))
                            {
                                Main.dataLoader.effectPool.Despawn(gameObject.transform, 0f);
                            }
                            else
                            {
                                Destroy(gameObject);
                            }
                        }
                    };
                }
                else
                {
                    elapsedTime += Time.deltaTime;
                }

            }
        }
        else
        {
            if (swapTimer >= totalTime)
            {
                if (GetComponent<ParticleLifeController>()._destroy)
                {
                    if (Main.dataLoader.effectPool.IsSpawned(gameObject.transform))
                    {
                        Main.dataLoader.effectPool.Despawn(gameObject.transform, 0f);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }
	}

    public void UpdateDebuffAplha()
    { 
        
    }
}
