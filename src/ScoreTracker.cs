using UnityEngine;
using UnityEngine.UI;

public class ScoreTracker : MonoBehaviour {
    // a reference to our score text
    public Text score;
    public Text currency;
    public Text finalScore;
    public Text highscoreText;
    public Text finalCurrency;
    // total amount of coins we have collected
    int numberOfCoins;
    /// <summary>
    /// Distance is half the x position, so 250 units shows 125 M.
    /// </summary>
    int distanceScore;
    int coinGain = 1;

    void Start(){
      if(PlayerPrefs.GetInt("EquippedHatID") == 1){
        coinGain = 2;
      }

      currency.text = "0";
    }

    // called form the Runner script
    public void AddCoin()
    {
        // increment coins
        numberOfCoins+= coinGain;
    }

    /// <summary>
    /// Adds the given amount as is, without the hat's coin multiplier.
    /// </summary>
    public void AddCoin(int number){
      numberOfCoins += number;
    }

    public void DisplayFinalScore(){
      finalScore.text = "Current Distance: " + distanceScore + " M";

      int highscore = PlayerPrefs.GetInt("Highscore");

      if(distanceScore > highscore){
        highscoreText.text = "Highscore: " + distanceScore + " M (NEW!)";
        PlayerPrefs.SetInt("Highscore", distanceScore);
      } else {
        highscoreText.text = "Highscore: " + highscore + " M";
      }

      int currency =  PlayerPrefs.GetInt("Currency");
      // Collected coins are added to the saved total each time the final score is shown.
      PlayerPrefs.SetInt("Currency", currency + numberOfCoins);

      finalCurrency.text = "Currency Earned: " + numberOfCoins;
    }

    void Update(){
      UpdateScore();
    }

    // called every frame to update the score
    void UpdateScore()
    {
        // set the score to our transform x-axis position
        // but divide it by 2 so it doesn't go up so quickly
        distanceScore = (int)transform.position.x / 2;
        // update score text to equal the score plus the letter M after it
        score.text = distanceScore + " M";
        // update money text to equal how many coins we have
        currency.text = numberOfCoins.ToString();
    }
}
