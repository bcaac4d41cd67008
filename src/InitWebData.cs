using UnityEngine;
using UnityEngine.SceneManagement;

public class InitWebData : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Invoke finds text by name, so renaming it silently stops the scene load.
        Invoke("text", 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void text()
    {
        SceneManager.LoadScene(1);
    }
}
