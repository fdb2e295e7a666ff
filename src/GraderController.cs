/*
 * Maps a score to a letter grade by its fraction of maxScore, using inclusive tenths from 0.9 for
 * A down to 0.6 for D.
 */
using UnityEngine;

public class GraderController : MonoBehaviour
{
    public enum Grade
    {
        A = 1,
        B,
        C,
        D,
        F
    }

    [SerializeField]
    private float maxScore;

    // Called when the game is completed, called in the Game Over screen
    public Grade calcGrade(int score)
    {
        // Float division; e.g. 850 out of 1000 gives 0.85, which is a B.
        float percentage = score / maxScore;

        if (percentage >= 0.9f)
        {
            return Grade.A;
        }
        else if (percentage >= 0.8f)
        {
            return Grade.B;
        }
        else if (percentage >= 0.7f)
        {
            return Grade.C;
        }
        else if (percentage >= 0.6f)
        {
            return Grade.D;
        }
        else
        {
            return Grade.F;
        }
    }
}
