namespace hdoplatform.domain
{
    /// <summary>
    /// A level's scoring values from its Levels/&lt;scene&gt; file. BaseScore -1 means the level has
    /// no parameters; a negative ItemScore marks a level scored by time.
    /// </summary>
    public struct sLevelParameters
    {
        public int ItemScore;
        public int ItemsToFind;
        public float BaseScore;
        public float BaseTime;
    }
}
