/*
 * Holds saved player settings and running statistics as public fields; the empty constructor
 * leaves every field at its language default, so objectivesSolved and lastHighscoreName start out
 * null.
 */
namespace Pacific_Wings
{
    public class settingsData
    {
        public settingsData()
        { }

        public bool mMusic;

        public bool mSound;

        public bool[] objectivesSolved;

        public long removedJewels;

        public int maxLevel;

        public int maxCombo;

        public int numberGamesNormal;

        public int numberGamesQuick;

        public float totalGameTime;

        public int timesRun;

        public bool alreadyRated;

        public bool gfxRetro;

        public int controlMode;

        public string lastHighscoreName;
    }
}
