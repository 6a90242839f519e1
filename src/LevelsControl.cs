using UnityEngine;
using System.Collections;

/// <summary>
/// The chapter screen reached by Continue Game. Its buttons open the stage select of the current
/// chapter; GetComplete tells how much of that chapter is cleared.
/// </summary>
public class LevelsControl : MonoBehaviour
{
    private GameObject levels;

    void Start()
    {
        levels = UIManager._instance.UI.FindChild("Levels").gameObject;
    }

    public void LevelsPlane(bool _isActive)
    {
        levels.SetActive(_isActive);
    }

    public IEnumerator LevelsEvent(bool _eve)
    {
        return UIController.ListenInputLater(levels, _eve);
    }

    /// <summary>
    /// Stages of the current chapter with a score, over its stage count, e.g. "2/5".
    /// </summary>
    public string GetComplete()
    {
        LevelArchive arc = Main.archiveMgr.currArchive.levelArc;
        if (arc.updateLevelID < 1 || arc.updateLevelID > arc.levelScores.Count) return "0/0";
        LevelInfoArchive level = arc.levelScores[arc.updateLevelID - 1];
        int done = 0;
        for (int i = 0; i < level.stageScores.Count; i++)
        {
            if (level.stageScores[i].score > 0) done++;
        }
        return done + "/" + level.stageScores.Count;
    }
}
