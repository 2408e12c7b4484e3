using UnityEngine;

/// <summary>
/// 带图文的文字: 把文字写到同一对象的UILabel上
/// </summary>
public class SpritLabel : MonoBehaviour
{
    UILabel label;

    public void SetText(string text)
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }
        label.text = text;
    }
}
