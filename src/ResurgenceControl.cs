/*
 * Runs the revive prompt after a death. Start finds the panel, its three payment tips and two
 * audio sources, and Resurgence acts on the selected page when the player confirms or declines.
 * Crystal, diamond and money pages are tried in that order: a page whose balance is too small
 * moves on to the next one. Input handlers of the panel's UIController are hooked to the game
 * input events only through ResurgenceEvent, so each page switch unhooks them and rehooks them
 * once its tip animation ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class ResurgenceControl : MonoBehaviour
{
		enum PageType
		{
				crystal,
				Diamond,
				Rmb,
		}

		GameObject resurgence;
		GameObject crystalTip, diamondTip, rmbTip;

		AudioSource resurgenceAudio, DaoJiShiAudio;

		/// <summary>
		/// True while the handlers are hooked or waiting to be hooked. Clearing it during the 0.3
		/// second wait cancels that pending hook.
		/// </summary>
		bool _event;
		PageType _pageType;
		/// <summary>
		/// Costs checked against the archive balances.
		/// </summary>
		public int needCrystal, needDiamond;
		public float needRmb;

		public GameObject GetResurgencePlane ()
		{
				return resurgence;
		}

		// Use this for initialization
		void Start ()
		{
				resurgence = UIManager._instance.UI.FindChild ("Resurgence").gameObject;
				crystalTip = resurgence.transform.FindChild ("CrystalBottom").gameObject;
				diamondTip = resurgence.transform.FindChild ("DiamondBottom").gameObject;
				rmbTip = resurgence.transform.FindChild ("RMBBottom").gameObject;
				// The price is written into the label only here, so a later change to needRmb does
				// not update the label.
				rmbTip.transform.FindChild ("Tip").FindChild ("Tip2").GetComponent<Text> ().text = needRmb + string.Empty;

				DaoJiShiAudio = Main.levelControl.audioParent.FindChild ("DaoJiShiAudio").audio;
				resurgenceAudio = Main.levelControl.audioParent.FindChild ("ResurgenceAudio").audio;

				_pageType = PageType.crystal;
		}

		//显示复活界面
		public void ResurgencePlane (bool _isActive)
		{
				resurgence.SetActive (_isActive);
		}
		
		/// <summary>
		/// A true call that finds _event already set does nothing, which keeps the handlers from
		/// being added twice. A false call unhooks at once and does not wait.
		/// </summary>
		public IEnumerator ResurgenceEvent (bool _eve)
		{
				//flase为不触发按钮死循环
				if (_eve) {
						if (!_event) {
								_event = true;
								yield return new WaitForSeconds (0.3f);
								// A false call made during the wait has cleared _event, so this
								// hook is skipped.
								if (!_event) yield break;
								GameInputController.On_JoystickButtonDown += resurgence.GetComponent<UIController> ().HandleButtonDown;
								GameInputController.On_JoystickButtonUp += resurgence.GetComponent<UIController> ().HandleButtonUp;
								GameInputController.On_RemoteButtonDown += resurgence.GetComponent<UIController> ().RemotePad_ButtonDown;
								GameInputController.On_RemoteButtonUp += resurgence.GetComponent<UIController> ().RemotePad_ButtonUp;
						}
				} else {
						_event = false;
						GameInputController.On_JoystickButtonDown -= resurgence.GetComponent<UIController> ().HandleButtonDown;
						GameInputController.On_JoystickButtonUp -= resurgence.GetComponent<UIController> ().HandleButtonUp;
						GameInputController.On_RemoteButtonDown -= resurgence.GetComponent<UIController> ().RemotePad_ButtonDown;
						GameInputController.On_RemoteButtonUp -= resurgence.GetComponent<UIController> ().RemotePad_ButtonUp;
				}
		}

		public void ShowCrystalTip (bool _isActive)
		{
				crystalTip.SetActive (_isActive);
		}

		public void ShowDiamondTip (bool _isActive)
		{
				diamondTip.SetActive (_isActive);
		}

		public void ShowRMBTip (bool _isActive)
		{
				rmbTip.SetActive (_isActive);
		}

		public void Resurgence (bool _enter)
		{
				// While the stop plane is showing, confirm and decline only bring back the
				// fighting plane.
				if (MainUI.fighting.GetStopPlane ().activeSelf) {
						UIManager._instance.FightingPlaneEvent (true);
						return;
				}
				if (_enter) {
						switch (_pageType) {
						case PageType.crystal:
								// Example: with 5 crystals and a cost of 3, 2 remain and play
								// resumes. With 2 crystals nothing is spent and the diamond page
								// opens.
								if (Main.archiveMgr.currArchive.gameArc.crystal - needCrystal >= 0) {
										Main.archiveMgr.currArchive.gameArc.crystal -= needCrystal;
										ContinueToPlayGame (false);
										ResurgencePlane (false);
										StartCoroutine (ResurgenceEvent (false));
								} else {
										//如果没有水晶默认转入钻石界面
										UseDiamondToResurgence ();
								}
								break;
						case PageType.Diamond:
								// No balance check here, because UseDiamondToResurgence selects
								// this page only when the diamonds cover the cost.
								Main.archiveMgr.currArchive.gameArc.diamond -= needDiamond;
								ContinueToPlayGame (false);
								ResurgencePlane (false);
								StartCoroutine (ResurgenceEvent (false));
								break;
						case PageType.Rmb:
								// Nothing is revived here. The call only passes item id 9999 and
								// the price needRmb to the payment interface.
								ShopConfig shopCon = Main.dataLoader.shopData.getShopConfigById (9999);
								Main.dangbeiInterface.BuyStuff ("复活", "9999", needRmb);
								break;
						default:
								break;	
						}
				} else {
						FailToPlayGame ();
						ResurgencePlane (false);
						StartCoroutine (ResurgenceEvent (false));
				}
		}

		public void ContinueToPlayGame (bool _money)
		{
				// Saving first keeps the spent currency in the archive.
				Main.archiveMgr.SaveArchive ();
				resurgenceAudio.Play ();
				Main.levelGen.CreatePlayer ();
				if (_money) {
						Main.tkHandle.PayRes ();
				}
				// A second player is created again only if one exists, using its old joystick
				// setting.
				if (Main.levelControl.GetPlayer2 () != null) {
						Main.levelGen.CreatePlayer2 (Main.levelControl.GetPlayer2Controller ().paramJoy);
				}
				Main.levelGen._stopCreatingEnemy = false;
				Main.levelControl.StartAllEnemyEmitBullet ();
				Main.gamePauseMgr.ResumeGame ();
				UIManager._instance.FightingPlaneEvent (true);
				ResurgencePlane (false);
				StartCoroutine (ResurgenceEvent (false));
				Main.levelControl.CheckLevelEnd ();
		}

		public void FailToPlayGame ()
		{
				// Switches from fighting to the mission complete plane in its failed state.
				UIManager._instance.FightingPlaneEvent (false);
				UIManager._instance.TransformResurgencePlane (false);
				UIManager._instance.ResurgencePlaneEvent (false);
				UIManager._instance.TransformMissionCompletePlane (true);
				UIManager._instance.MissionCompletePlaneEvent (true);
				UIManager._instance.UpdateSuccessOrFail (false);
		}

		public void UseCrystalToResurgence ()
		{
				crystalTip.SetActive (true);
				diamondTip.SetActive (false);
				rmbTip.SetActive (false);
				_pageType = PageType.crystal;
		}

		public void UseDiamondToResurgence ()
		{
				// If the diamonds are short, the money page opens instead.
				if (Main.archiveMgr.currArchive.gameArc.diamond - needDiamond >= 0) {
						StartCoroutine (ResurgenceEvent (false));
						crystalTip.SetActive (false);
						diamondTip.SetActive (true);
						rmbTip.SetActive (false);
						// Input stays unhooked while the tip scales to full size over 0.8 seconds.
						diamondTip.transform.DOScale (Vector3.one, 0.8f).onComplete = delegate() {
								StartCoroutine (ResurgenceEvent (true));
						};
						_pageType = PageType.Diamond;
				} else {
						UseRmbToResurgence ();
				}
		}

		public void UseRmbToResurgence ()
		{
				StartCoroutine (ResurgenceEvent (false));
				crystalTip.SetActive (false);
				diamondTip.SetActive (false);
				rmbTip.SetActive (true);
				rmbTip.transform.DOScale (Vector3.one, 0.8f).onComplete = delegate() {
						StartCoroutine (ResurgenceEvent (true));
				};
				_pageType = PageType.Rmb;
		}

}
