using UnityEngine;

/// <summary>
/// Sends scores to the platform leaderboards; nothing is sent while the player is not signed in.
/// </summary>
public class LeaderboardScript : MonoBehaviour
{
    public void ReportScore(int score, string board)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, board, (bool success) =>
            {
                Debug.Log(success
                    ? "Reported score " + score + " to " + board
                    : "Failed to report score to " + board);
            });
        }
    }
}
