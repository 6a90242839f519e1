using System.Collections.Generic;

/// <summary>
/// One stage of a level, read from LevelConfig: three star scores, the reward at each, and the
/// four pool config ids (enemies, bullets, effects, drops).
/// </summary>
public class StageConfig
{
    public int stageid;
    public string name;
    public string des;
    public List<int> score;
    public List<int> reward;
    public List<int> pool;

    public StageConfig()
    {
        score = new List<int>();
        reward = new List<int>();
        pool = new List<int>();
    }
}
