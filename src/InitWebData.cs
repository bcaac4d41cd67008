using UnityEngine;
using UnityEngine.SceneManagement;

public class InitWebData : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Invoke finds LoadNextScene by name, so renaming it silently stops the scene load.
        Invoke("LoadNextScene", 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LoadNextScene()
    {
        SceneManager.LoadScene(1);
    }
}
