/*
 * Button handlers that load the scene "MainScene 1" or quit the application.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public void StartButtonAction()
    {
        Application.LoadLevel("MainScene 1");
    }
    public void SettingsButtonAction()
    {

    }
    public void ExitButtonAction()
    {
        Application.Quit();
    }
}
