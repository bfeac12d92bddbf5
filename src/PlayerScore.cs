/// <summary>
/// Value pairing a player number with a score, both set by the constructor.
/// </summary>
public struct PlayerScore
{
    public int player, score;

    public PlayerScore(int player, int score)
    {
        this.player = player;
        this.score = score;
    }
}
