/*
 * StartGame loads the scene named by SceneName, replacing the currently loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
	public string SceneName;

	
	public void StartGame()
	{
		SceneManager.LoadScene(SceneName);
	}
}
