/*
 * Reloads the first currently loaded scene, by name, when this UI object is clicked.
 */
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LevelReset : UnityEngine.MonoBehaviour, IPointerClickHandler
{

    public void OnPointerClick(PointerEventData data)
    {
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }


    void Update()
    {
    }
}
