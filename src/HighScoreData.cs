/*
 * Stores ten high-score entries as three parallel arrays, where the same index in each array
 * describes one entry.
 */
namespace Pacific_Wings
{
    public class HighScoreData
    {
        public string[] PlayerName;
        public long[] Score;
        public int[] Level;

        public int Count;

        public HighScoreData()
        {
            PlayerName = new string[10];
            Score = new long[10];
            Level = new int[10];
            Count = 10;
        }
    }
}
