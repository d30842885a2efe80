/*
 * A Navigator made on first use loads scenes by name through Unity's SceneManager. StarCounter
 * holds two counts from the last game. Only setAnswers can write them, and it sets both in one
 * call, so the two counts always come from the same game.
 */
using UnityEngine.SceneManagement;

namespace EduUtils.Interface.Navigation
{
    public class Navigator
    {
        static Navigator instance;

        public static Navigator getInstance()
        {
            if (instance == null)
            {
                instance = new Navigator();
            }
            return instance;
        }

        public void LoadLevel(string levelName)
        {
            SceneManager.LoadScene(levelName);
        }
    }

    /// <summary>
    /// Keeps the last game's figures for the stars screen.
    /// </summary>
    public static class StarCounter
    {
        public static int answers { get; private set; }
        public static int badAnswers { get; private set; }

        public static void setAnswers(int answers, int badAnswers)
        {
            StarCounter.answers = answers;
            StarCounter.badAnswers = badAnswers;
        }
    }
}
