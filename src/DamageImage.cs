using UnityEngine;
using UnityEngine.UI;

public class DamageImage : MonoBehaviour
{
    public Color mFlashColor = new Color(1f, 0f, 0f, 0.5f);
    public float mFlashSpeed = 5f;

    private Image mImage;

    void Awake()
    {
        mImage = GetComponent<Image>();
    }

    void Update()
    {
        // Fades back toward clear a little every frame after a flash.
        mImage.color = Color.Lerp(mImage.color, Color.clear, mFlashSpeed * Time.deltaTime);
    }

    public void Show()
    {
        mImage.color = mFlashColor;
    }
}
