/*
 * Makes a UI text roll through random characters and settle on a target string or number. A
 * StartCounting overload sets the target, random start positions, optional scale pulse and lock-in
 * timing, and Update advances all of them each frame. When time runs out it writes the exact
 * target, restores the scale, calls the callback and can remove itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Text))]
public class RollingTextEffect : MonoBehaviour
{
    Text uiText;

    string targetText;
    float rollingTime;
    float specialRollingTime;

    public int specialEffectTimePiece = 3;

    float halfTime;

    bool isRollingNumber;

    /// <summary>
    /// Holds 36 slots: digits at 0 to 9 and A to Z at 10 to 35. 'A' is 65, so subtracting 55 puts
    /// it at 10.
    /// </summary>
    char[] charMap;
    int[] positions;

    /// <summary>
    /// currentString is edited in place each frame and turned back into the text; startChar counts
    /// the characters that have already locked.
    /// </summary>
    char[] currentString;
    int stringLenght;

    bool hasScaleEffect;
    readonly float scaleFactor = 1.2f;
    float scaleStep;
    Vector3 initScale;

    bool hasSpecialEffect;
    float specialStep;
    int startChar;
    int currentArrayPosition;
    Action callback;

    /// <summary>
    /// Should this script be destroyed on end
    /// </summary>
    bool isRolling, destroyOnEnd;

    void Awake()
    {
        uiText = GetComponent<Text>();
        if (uiText == null)
        {
            Debug.Log("No UI text component is available!");
        }

        charMap = new char[36];

        //start for numbers
        for (int i = '0'; i < '9' + 1; i++)
            charMap[i - '0'] = (char)i;

        //start for uppercase letters
        for (int i = 'A'; i < 'Z' + 1; i++)
            charMap[i - 55] = (char)i;

        targetText = uiText.text;
    }

    public void StartCounting(string text, float time, bool destroyOnEnd = true, bool scaleEffect = true, bool isUsingSpecialEffect = true, Action callback = null)
    {
        if (uiText == null)
        {
            Debug.Log("No UI text component is available!");
            return;
        }

        targetText = text;
        rollingTime = time;
        isRollingNumber = false;

        positions = new int[targetText.Length];

        startChar = 0;
        if (isUsingSpecialEffect)
        {
            // The last time / specialEffectTimePiece seconds are shared equally among the
            // characters. For example, "AB" over 3 seconds with a piece of 3 gives a step of 0.5
            // and 2 seconds of free rolling first.
            specialStep = (time / specialEffectTimePiece) / targetText.Length;
            specialRollingTime = time - time / specialEffectTimePiece;
        }

        for (int i = 0, count = positions.Length; i < count; i++)
        {
            positions[i] = UnityEngine.Random.Range(0, 35);
        }

        stringLenght = positions.Length;

        // A placeholder of the target's length gives currentString the right size.
        uiText.text = new string('a', stringLenght);
        currentString = uiText.text.ToCharArray();

        hasScaleEffect = scaleEffect;
        initScale = transform.localScale;

        this.callback = callback;
        if (hasScaleEffect)
        {
            halfTime = time / 2;
            // The step is per second of the frame's time. For example, with scale 1 and time 2, it
            // is 0.2 / 1 = 0.2, so a frame of 0.02 s adds 0.004.
            scaleStep = (transform.localScale.x * scaleFactor - transform.localScale.x) / halfTime;
        }

        this.destroyOnEnd = destroyOnEnd;

        isRolling = true;
    }

    /// <param name="finalNumber">Destination number</param>
    /// <param name="time">At final number, not considering the delay</param>
    public void StartCounting(float finalNumber, float time, bool destroyOnEnd = true, bool scaleEffect = true, bool isUsingSpecialEffect = true, Action callback = null)
    {
        if (uiText == null)
        {
            Debug.Log("No UI text component is available!");
            return;
        }

        // A number is rolled as its ToString() text, and only digits 0 to 9 are used.
        targetText = finalNumber.ToString();
        rollingTime = time;
        isRollingNumber = true;

        //init the positions for all char to random
        positions = new int[targetText.Length];

        startChar = 0;
        if (isUsingSpecialEffect)
        {
            specialStep = (time / specialEffectTimePiece) / targetText.Length;
            specialRollingTime = time - time / specialEffectTimePiece;
        }

        for (int i = 0, count = positions.Length; i < count; i++)
        {
            int random = UnityEngine.Random.Range(0, 10);
            // Redraws once if the digit equals the one before, so neighbours seldom start equal; a
            // second match can still happen.
            if (i > 0 && positions[i - 1] == random)
                random = UnityEngine.Random.Range(0, 10);
            positions[i] = random;
        }

        stringLenght = positions.Length;

        uiText.text = new string('a', stringLenght);
        currentString = uiText.text.ToCharArray();

        hasScaleEffect = scaleEffect;
        initScale = transform.localScale;

        this.callback = callback;
        if (hasScaleEffect)
        {
            halfTime = time / 2;
            scaleStep = (transform.localScale.x * scaleFactor - transform.localScale.x) / halfTime;
        }

        this.destroyOnEnd = destroyOnEnd;

        isRolling = true;
    }

    void Update()
    {
        if (!isRolling)
            return;

        // Past the end the exact target is written, so the result does not depend on how far the
        // rolling got.
        if (rollingTime < 0)
        {
            if (uiText.text != targetText)
                uiText.text = targetText;

            if (hasScaleEffect && transform.localScale != initScale)
            {
                transform.localScale = initScale;
                hasScaleEffect = false;
            }

            if (callback != null)
                callback();

            // Destroy(this) removes only this component; the Text stays.
            if (destroyOnEnd)
                Destroy(this);

            isRolling = false;
            return;
        }

        rollingTime -= Time.deltaTime;
        if (specialRollingTime < 0)
        {
            // Index 0 uses the largest multiple of specialStep, so characters lock left to right.
            // In the "AB" example, A locks when 1 second remains and B when 0.5 remains.
            for (int i = stringLenght; i > 0;)
            {
                currentArrayPosition = stringLenght - i;
                if (rollingTime - (specialStep * i) <= 0 && currentString[currentArrayPosition] != targetText[currentArrayPosition])
                {
                    currentString[currentArrayPosition] = targetText[currentArrayPosition];
                    startChar++;
                }
                i--;
            }
        }
        else
        {
            specialRollingTime -= Time.deltaTime;
        }

        if (hasScaleEffect)
        {
            // The step turns negative once, at half time, to shrink the text back.
            if (rollingTime < halfTime && scaleStep > 0)
            {
                scaleStep = -scaleStep;
            }

            transform.localScale = new Vector3(transform.localScale.x + scaleStep * Time.deltaTime, transform.localScale.y + scaleStep * Time.deltaTime, transform.localScale.z);
        }
        // Only characters at or past startChar keep rolling; each moves to the next map entry and
        // wraps at 10 for numbers or 35 for text.
        for (int i = startChar; i < stringLenght; i++)
        {
            currentString[i] = charMap[positions[i]];
            positions[i]++;
            if (positions[i] >= (isRollingNumber ? 10 : 35))
                positions[i] = 0;
        }

        uiText.text = new string(currentString);
    }
}
