using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class HighScoreDisplayer : MonoBehaviour
{
    public Text scoreText;
    public Text playerNameText;
    public GameObject gameLogic;

    private GameLogic manager;
    private int scoreBeingDisplayed;
    private string namesBeingDisplayed;
    private string nameToDisplay;

    private long scoreToDisplay;


    // for updating name
    int indexToUpdate;
    StringBuilder sb;
    // Start is called before the first frame update
    void Start()
    {
        manager = gameLogic.GetComponent<GameLogic>();
        Score fin = manager.getNamesAndScore();
        // The separator means this string is never empty, so the "------" branch below is never
        // taken.
        nameToDisplay = fin.name_player1 + "_" + fin.name_player2;
        scoreToDisplay = fin.score;

        if(nameToDisplay.Length==0) {
            nameToDisplay = "------";
            namesBeingDisplayed = nameToDisplay;
            playerNameText.text = nameToDisplay;
        } else {
            
            // namesBeingDisplayed starts out null, and concatenating with null gives just the
            // "A"s, so this yields one "A" per character, or the character itself where it is below
            // 'A' and counting up would never reach it.
            for (int i = 0; i < nameToDisplay.Length; i++)
            {
                namesBeingDisplayed = namesBeingDisplayed + (nameToDisplay[i] < 'A' ? nameToDisplay[i] : 'A');
            }
            sb = new StringBuilder(namesBeingDisplayed);
            indexToUpdate = 0;
        }

        scoreBeingDisplayed = 0;
    }

    void FixedUpdate()
    {
        // Counts up by a tenth of what is left per physics tick, and by at least 1, so a large
        // score reaches its final value in a few seconds. The int counter is compared against a
        // long total.
        if(scoreBeingDisplayed<scoreToDisplay) {
            scoreBeingDisplayed += (int)System.Math.Max(1, (scoreToDisplay - scoreBeingDisplayed) / 10);
            scoreText.text = scoreBeingDisplayed.ToString();
        }

        if(namesBeingDisplayed != nameToDisplay)
        {
            // Raises the current character by one code point until it matches, then moves to the
            // next position.
            if(namesBeingDisplayed[indexToUpdate] != nameToDisplay[indexToUpdate]){

                char incChar = (char)(namesBeingDisplayed[indexToUpdate] + 1);
                sb[indexToUpdate] = incChar;
                namesBeingDisplayed = sb.ToString();
                playerNameText.text = namesBeingDisplayed;
            } else {
                
                indexToUpdate += 1;
            }            
        }
    }
}
