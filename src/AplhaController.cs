/*
 * Pulses the alpha of one graphic on this object in a triangle wave, rising from 0 to 1 over
 * loopTime seconds and falling back over the next loopTime. The four bool flags pick which
 * component is driven. They are checked in the order RawImage, Image, Text, SpriteRenderer, and
 * only the first true one is used. A positive delayTime starts the graphic invisible and holds the
 * pulse until that many seconds pass. A positive totalTime makes the object deactivate itself
 * after that long and reset to its starting state, ready to run again when reactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class AplhaController : MonoBehaviour {

    private RawImage _myRawImage;
    private Image _myImage;
    private Text _myText;
    private SpriteRenderer _mySprite;
    /// <summary>
    /// Direction of the pulse: false while alpha rises, true while it falls; it flips at the ends
    /// of the timer range.
    /// </summary>
    private bool _downAPlha;

    public bool _rawImage;
    public bool _image;
    public bool _text;
    public bool _sprite;
    /// <summary>
    /// Seconds for one half of the pulse, 0 to 1 or 1 to 0.
    /// </summary>
    public float loopTime;
    public float delayTime;

    /// <summary>
    /// Seconds after which the object disables itself; zero or less means it never does, and
    /// delayTime then only sets the starting alpha.
    /// </summary>
    public float totalTime;
    /// <summary>
    /// Position within the pulse, kept between 0 and loopTime; alpha is timer divided by loopTime.
    /// </summary>
    private float timer;
    /// <summary>
    /// Seconds since start or the last reset; counted only while totalTime is positive.
    /// </summary>
    private float elapsedTime;


    // Use this for initialization
    void Start () {
        if (_rawImage)
        {
            _myRawImage = GetComponent<RawImage>();
            // Alpha starts at 1, unless a delay is set, in which case it starts at 0 and stays
            // there until the delay ends.
            _myRawImage.color = new Color(_myRawImage.color.r, _myRawImage.color.g, _myRawImage.color.b, 1f);
            if (delayTime > 0)
            {
                _myRawImage.color = new Color(_myRawImage.color.r, _myRawImage.color.g, _myRawImage.color.b, 0f);
            }
        }
        else if (_image)
        {
            _myImage = GetComponent<Image>();
            _myImage.color = new Color(_myImage.color.r, _myImage.color.g, _myImage.color.b, 1f);
            if (delayTime > 0)
            {
                _myImage.color = new Color(_myImage.color.r, _myImage.color.g, _myImage.color.b, 0f);
            }
        }
        else if (_text)
        {
            _myText = GetComponent<Text>();
            _myText.color = new Color(_myText.color.r, _myText.color.g, _myText.color.b, 1f);
            if (delayTime > 0)
            {
                _myText.color = new Color(_myText.color.r, _myText.color.g, _myText.color.b, 0f);
            }
        }
        else if (_sprite)
        {
            _mySprite = GetComponent<SpriteRenderer>();
            _mySprite.color = new Color(_mySprite.color.r, _mySprite.color.g, _mySprite.color.b, 1f);
            if (delayTime > 0)
            {
                _mySprite.color = new Color(_mySprite.color.r, _mySprite.color.g, _mySprite.color.b, 0f);
            }
        }
        timer = 0;
    }
	
	// Update is called once per frame
	void Update () {
        if (totalTime > 0)
        {
            // Time.deltaTime is scaled time, so the delay and the lifetime stand still while the
            // time scale is 0.
            elapsedTime += Time.deltaTime;
            if (delayTime > 0)
            {
                // No Change method runs before the delay ends, so the timer and alpha keep their
                // start values.
                if (elapsedTime >= delayTime)
                {
                    if (_rawImage)
                    {
                        ChangeRawImageAplha();
                    }
                    else if (_image)
                    {
                        ChangeImageAplha();
                    }
                    else if (_text)
                    {
                        ChangeTextAplha();
                    }
                    else if (_sprite)
                    {
                        ChangeSpriteAplha();
                    }
                }
            }
            else
            {
                if (_rawImage)
                {
                    ChangeRawImageAplha();
                }
                else if (_image)
                {
                    ChangeImageAplha();
                }
                else if (_text)
                {
                    ChangeTextAplha();
                }
                else if (_sprite)
                {
                    ChangeSpriteAplha();
                }
            }
            

            if (elapsedTime >= totalTime)
            {
                // The object is deactivated first and reset after, so the next activation starts
                // again with elapsedTime 0 and the start alpha.
                this.gameObject.SetActive(false);
                ResetAplha();
            }
        }
        else
        {
            // Without a lifetime, the pulse starts at once, even if delayTime is set.
            if (_rawImage)
            {
                ChangeRawImageAplha();
            }
            else if (_image)
            {
                ChangeImageAplha();
            }
            else if (_text)
            {
                ChangeTextAplha();
            }
            else if (_sprite)
            {
                ChangeSpriteAplha();
            }
        }
    }

    /// <summary>
    /// Restores the start state set in Start. _downAPlha is not cleared, so if alpha was falling,
    /// the first update clamps the timer at 0 and alpha then rises again.
    /// </summary>
    public void ResetAplha()
    {
        if (_rawImage)
        {
            _myRawImage.color = new Color(_myRawImage.color.r, _myRawImage.color.g, _myRawImage.color.b, 1f);
            if (delayTime > 0)
            {
                _myRawImage.color = new Color(_myRawImage.color.r, _myRawImage.color.g, _myRawImage.color.b, 0f);
            }
        }
        else if (_image)
        {
            _myImage.color = new Color(_myImage.color.r, _myImage.color.g, _myImage.color.b, 1f);
            if (delayTime > 0)
            {
                _myImage.color = new Color(_myImage.color.r, _myImage.color.g, _myImage.color.b, 0f);
            }
        }
        else if (_text)
        {
            _myText.color = new Color(_myText.color.r, _myText.color.g, _myText.color.b, 1f);
            if (delayTime > 0)
            {
                _myText.color = new Color(_myText.color.r, _myText.color.g, _myText.color.b, 0f);
            }
        }
        else if (_sprite)
        {
            _mySprite.color = new Color(_mySprite.color.r, _mySprite.color.g, _mySprite.color.b, 1f);
            if (delayTime > 0)
            {
                _mySprite.color = new Color(_mySprite.color.r, _mySprite.color.g, _mySprite.color.b, 0f);
            }
        }
        timer = 0;
        elapsedTime = 0;
    }

    /// <summary>
    /// Alpha is written from the timer before the timer moves, so it shows last frame's value.
    /// Example with loopTime 0.5 at 60 frames per second: after 15 frames the timer reaches 0.25
    /// and the next frame shows alpha 0.5; at 0.5 the timer is clamped and the direction turns to
    /// falling.
    /// </summary>
    public void ChangeRawImageAplha()
    {
        _myRawImage.color = new Color(_myRawImage.color.r, _myRawImage.color.g, _myRawImage.color.b, timer / loopTime);
        if (!_downAPlha)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer -= Time.deltaTime;
        }

        if (timer >= loopTime)
        {
            timer = loopTime;
            _downAPlha = true;
        }
        else if (timer <= 0)
        {
            timer = 0;
            _downAPlha = false;
        }
    }

    /// <summary>
    /// Same pulse as ChangeRawImageAplha, applied to the Image colour.
    /// </summary>
    public void ChangeImageAplha()
    {
        _myImage.color = new Color(_myImage.color.r, _myImage.color.g, _myImage.color.b, timer / loopTime);
        if (!_downAPlha)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer -= Time.deltaTime;
        }

        if (timer >= loopTime)
        {
            timer = loopTime;
            _downAPlha = true;
        }
        else if (timer <= 0)
        {
            timer = 0;
            _downAPlha = false;
        }
    }

    /// <summary>
    /// Same pulse, applied to the Text colour.
    /// </summary>
    public void ChangeTextAplha()
    {
        _myText.color = new Color(_myText.color.r, _myText.color.g, _myText.color.b, timer / loopTime);
        if (!_downAPlha)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer -= Time.deltaTime;
        }

        if (timer >= loopTime)
        {
            timer = loopTime;
            _downAPlha = true;
        }
        else if (timer <= 0)
        {
            timer = 0;
            _downAPlha = false;
        }
    }

    /// <summary>
    /// Same pulse, applied to the SpriteRenderer colour.
    /// </summary>
    public void ChangeSpriteAplha()
    {
        _mySprite.color = new Color(_mySprite.color.r, _mySprite.color.g, _mySprite.color.b, timer / loopTime);
        if (!_downAPlha)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer -= Time.deltaTime;
        }

        if (timer >= loopTime)
        {
            timer = loopTime;
            _downAPlha = true;
        }
        else if (timer <= 0)
        {
            timer = 0;
            _downAPlha = false;
        }
    }
}
