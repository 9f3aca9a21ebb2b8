/*
 * Holds shared run state (the distance travelled, the score and the player names) and removes
 * opponents that leave the screen. FixedUpdate adds gameSpeed per second to distanceCovered, which
 * EnemySpawner also advances and reads to choose spawns. It then destroys every object tagged
 * Opponent or Pedo that has reached the bottom edge. The score grows through increaseScore,
 * weighted by distance. setNamesAndScore captures the current score with the names in final_score,
 * which HighScoreDisplayer reads in its Start.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    public float distanceCovered;
    public Camera main;
    private long score;
    public float gameSpeed = 5.0f;
    private GameObject[] enemiesOnScreen;
    private GameObject[] pedosOnScreen;

    public float offset_x;
    public string name_player1;
    public string name_player2;

    // permanent vars
    public Player player;

    // HighScore
    public Score final_score;
    public void setPlayer(Player p1) {
        player = p1;
    }

    public Player getPlayer()
    {
        return player;
    }

    // Start is called before the first frame update
    void Start()
    {
        main = Camera.main;
        distanceCovered = 0f;
        score = 0;
    }

    void FixedUpdate()
    {
        distanceCovered += (getGameSpeed()*Time.deltaTime);

        enemiesOnScreen = GameObject.FindGameObjectsWithTag("Opponent");
        pedosOnScreen = GameObject.FindGameObjectsWithTag("Pedo");
        Debug.Log("num of Enemies: " + enemiesOnScreen.Length);
        foreach(GameObject enemy in enemiesOnScreen) {
            Vector3 screenPos = main.WorldToScreenPoint(enemy.transform.position);
            // A screen y of zero or less means the object is at or below the bottom edge of the
            // camera view.
            if(screenPos.y <= 0) {
                Destroy(enemy);
            }
        }
        foreach(GameObject enemy in pedosOnScreen) {
            Vector3 screenPos = main.WorldToScreenPoint(enemy.transform.position);
            if(screenPos.y <= 0) {
                Destroy(enemy);
            }
        }
    }

    public long getScore() {
        return score;
    }

    public float getGameSpeed() {
        return gameSpeed;
    }

    public void increaseScore(long value) {
        // Each point is multiplied by the distance plus one, truncated to a whole number; at
        // distance 12.7, a value of 10 adds 10 * 13 = 130.
        score = score + (value * (long)(distanceCovered+1));
    }

    public float getMinWorldX() {
        // World x of the left screen edge at the near plane, moved inward by offset_x in world
        // units.
        return main.ScreenToWorldPoint(new Vector3(0,0,main.nearClipPlane)).x + offset_x;
    }

    public float getMaxWorldX() {
        return main.ScreenToWorldPoint(new Vector3(main.pixelWidth,0,main.nearClipPlane)).x - offset_x;
    }

    public float getMinWorldY() {
        return main.ScreenToWorldPoint(new Vector3(0,main.pixelHeight,main.nearClipPlane)).y;
    }

    public float getMaxWorldY() {
        return main.ScreenToWorldPoint(new Vector3(0,0,main.nearClipPlane)).y;
    }

    public void setNamePlayer1(string name) {
        name_player1 = name;
    }

    public void setNamePlayer2(string name) {
        name_player2 = name;
    }

    /// <summary>
    /// Builds a fresh Score from the current score without storing it; the parameters hide the
    /// fields with the same names.
    /// </summary>
    public Score getNamesAndScore(string name_player1, string name_player2) {
        return new Score(name_player1,name_player2,score);
    }

    public void setNamesAndScore(string name_player1,string name_player2) {
        final_score = new Score(name_player1, name_player2, score);
    }

    /// <summary>
    /// Returns null until setNamesAndScore has been called.
    /// </summary>
    public Score getNamesAndScore() {
        return final_score;
    }
}

public class Score {
    public string name_player1;
    public string name_player2;
    public long score;

    public Score(string name_player1, string name_player2, long score) {
        this.name_player1 = name_player1;
        this.name_player2 = name_player2;
        this.score = score;
    }
}
