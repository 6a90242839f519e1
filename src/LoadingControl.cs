using UnityEngine;
using System.Collections;

/// <summary>
/// The loading screen. It covers the menus while a stage is loaded and started, or for
/// closeTime seconds when it only covers a change of screen.
/// </summary>
public class LoadingControl : MonoBehaviour
{
    public float closeTime = 1f;

    private GameObject loading;

    void Start()
    {
        loading = UIManager._instance.UI.FindChild("Loading").gameObject;
    }

    public void ShowLoading(bool _isActive)
    {
        loading.SetActive(_isActive);
    }

    /// <summary>
    /// _levelEx picks the bonus stage, _startGame loads and starts the stage (the current chapter
    /// and Main.levelControl.stageID otherwise).
    /// </summary>
    public IEnumerator LoadingPlane(bool _isActive, bool _levelEx, bool _startGame)
    {
        loading.SetActive(_isActive);
        if (!_isActive) yield break;
        if (_startGame)
        {
            int world = 0;
            int stage = 0;
            if (!_levelEx)
            {
                world = Mathf.Max(1, Main.archiveMgr.currArchive.levelArc.updateLevelID);
                stage = Mathf.Max(1, Main.levelControl.stageID);
                Main.levelControl.stageID = stage;
            }
            Main.dataLoader.InitialLevelConfig(world, stage);
            yield return UIManager._instance.StartCoroutine(UIManager._instance.StartGame(world, stage));
        }
        else
        {
            yield return new WaitForSeconds(closeTime);
            loading.SetActive(false);
        }
    }
}
