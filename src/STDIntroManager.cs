/*
 * Intro menu actions. Both scene moves wait two seconds, then ask the SceneNavigator on the same
 * GameObject to load the target scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class STDIntroManager : MonoBehaviour 
{
    public void GoToSTD()
    {
        // Invoke looks the method up by name, so the string must match the method name.
        Invoke("InvokeMoveSTD", 2);
    }
    public void GoToCM()
    {
        Invoke("InvokeMoveCM", 2);
    }

    public void OpenScoreBoard()
    {
    }
    public void OpenWebSite()
    {
    }

    public void QuitApplication()
    {
        Application.Quit();
    }

    void InvokeMoveSTD()
    {
        GetComponent<SceneNavigator>().GoToScene(SceneNavigator.SceneName.STD_MainStage);
    }

    void InvokeMoveCM()
    {
        GetComponent<SceneNavigator>().GoToScene(SceneNavigator.SceneName.CM_MainStage);
    }
}
