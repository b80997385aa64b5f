/// <summary>
/// Static player settings, starting at 5 lines and a bet of 1. Each setter stores the value first
/// and then raises its event, the bet event with the old and new values. An event fires on every
/// assignment, even when the value is unchanged.
/// </summary>
public static class Player
{
    public delegate void LinesCountEvent(int lines_count);
    public delegate void BetEvent(float old_bet, float new_bet);
    public static event LinesCountEvent onLinesCountUpdated;
    public static event BetEvent onPlayerBetChanged;

    static int m_lines_count = 5;
    static float m_bet = 1;

    public static int lines_count
    {
        get { return m_lines_count; }
        set
        {
            m_lines_count = value;
            if (onLinesCountUpdated != null)
                onLinesCountUpdated(value);
        }
    }

    public static float bet
    {
        get { return m_bet; }
        set
        {
            float old_bet = m_bet;
            m_bet = value;
            if (onPlayerBetChanged != null)
                onPlayerBetChanged(old_bet, value);
        }
    }
}
