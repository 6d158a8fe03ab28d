using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ekran końca poziomu: każdy przycisk wydaje jeden punkt na statystykę przeciwników.
/// </summary>
public class LevelCompleted : MonoBehaviour
{
    public GameManager gameManager;

    public Text pointsText;
    public Text strengthText;
    public Text accuracyText;
    public Text healthText;
    public Text speedText;
    public Text magicText;

    void OnEnable()
    {
        UpdateGUI();
    }

    // CanAddPoints closes the screen when the point being spent is the last one; the setter takes
    // the point.
    public void AddStrength()
    {
        gameManager.CanAddPoints();
        gameManager.Strength++;
        UpdateGUI();
    }

    public void AddAccuracy()
    {
        gameManager.CanAddPoints();
        gameManager.Accuracy++;
        UpdateGUI();
    }

    public void AddHealth()
    {
        gameManager.CanAddPoints();
        gameManager.Health++;
        UpdateGUI();
    }

    public void AddSpeed()
    {
        gameManager.CanAddPoints();
        gameManager.Speed++;
        UpdateGUI();
    }

    public void AddMagic()
    {
        gameManager.CanAddPoints();
        gameManager.Magic++;
        UpdateGUI();
    }

    public void UpdateGUI()
    {
        pointsText.text = gameManager.Points.ToString();
        strengthText.text = gameManager.Strength.ToString();
        accuracyText.text = gameManager.Accuracy.ToString();
        healthText.text = gameManager.Health.ToString();
        speedText.text = gameManager.Speed.ToString();
        magicText.text = gameManager.Magic.ToString();
    }
}
