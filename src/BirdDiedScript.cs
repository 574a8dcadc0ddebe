using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the free mode's lives. Like the score, the count lives in its Text.
/// </summary>
public class BirdDiedScript : MonoBehaviour
{
    public static BirdDiedScript instance;

    [SerializeField]
    private Text tvLife;

    private void Awake()
    {
        instance = this;
    }

    public void LifeIncrease()
    {
        tvLife.text = "" + (int.Parse(tvLife.text) + 1);
    }
}
