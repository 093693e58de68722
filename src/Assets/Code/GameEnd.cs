/*
 * Plays the end animation when the ScoreCounter signals game end, by setting the Animator's bool
 * "Anim" to true, and reloads the first scene when R is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Code
{
    public class GameEnd : MonoBehaviour
    {
        [SerializeField] private Animator anim;

        [SerializeField] private ScoreCounter score;

        private void GameEndEvent(float maxDepth)
        {
            anim.SetBool("Anim", true);
        }

        private void Awake()
        {
            score.AddGameEndListener(GameEndEvent);
        }

        // Update is called once per frame
        public void Update()
        {
            // R reloads at any time, not only after the game has ended.
            if (Input.GetKeyDown(KeyCode.R))
            {
                SceneManager.LoadScene(0);
            }
        }
    }
}
