/*
 * Loads a lobby scene by the name of its enum member, such as "CM_MainStage".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneNavigator : MonoBehaviour
{
    public enum SceneName { STD_MainStage, CM_MainStage }

    public void GoToScene(SceneName sceneName)
    {
        SceneManager.LoadScene(sceneName.ToString());
    }
}
