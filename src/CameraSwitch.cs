/*
 * Cycles through a list of objects so only one is active at a time, and shows that object's name
 * in a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
	public GameObject[] objects;
	public Text text;
    int m_CurrentActiveObject;

	void OnEnable()
	{
		text.text = objects[m_CurrentActiveObject].name;
	}
    public void NextCamera()
    {
        // With three objects, index 2 wraps to 0.
        int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;
      
        for (int i = 0; i < objects.Length; i++)
        {
			objects[i].SetActive(i == nextactiveobject);
        }

        m_CurrentActiveObject = nextactiveobject;
		text.text = objects [m_CurrentActiveObject].name;
    }
}
