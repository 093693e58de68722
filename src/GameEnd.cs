/*
 * Plays a legacy Animation when GameEndEvent is called, and from then on lets R reload the first
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEnd : MonoBehaviour
{
    [SerializeField] private Animation anim;
    private bool gameIsEnded;

    public void GameEndEvent()
    {
        anim.Play();
        gameIsEnded = true;
    }

    // Update is called once per frame
    public void Update()
    {
        if (gameIsEnded && Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(0);
        }
    }
}
