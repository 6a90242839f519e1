using UnityEngine;

public class GameUtils : MonoBehaviour {

	#if UNITY_ANDROID 
	public static readonly string BundleDataURL = "jar:file://" + Application.dataPath + "!/assets/"; 
	#elif UNITY_IPHONE 
	public static readonly string BundleDataURL = "file://" + Application.dataPath + "/Raw/"; 
	#elif UNITY_WP8|| UNITY_STANDALONE_WIN
	public static readonly string BundleDataURL = Application.streamingAssetsPath; 
	#else 
	public static readonly string BundleDataURL = ""; 
	#endif

	//射射线
	public static Vector3 CameraViewToLayer(Camera camera, Vector3 viewPos, int layer)
	{
		Ray myRay = camera.ViewportPointToRay(viewPos);
		LayerMask myLayer = 1 << layer;
		RaycastHit[] allHit = Physics.RaycastAll(myRay,Mathf.Infinity,myLayer);
		Vector3 nearest = new Vector3(0,0,0);
		float nearestDistance = Mathf.Infinity;
		foreach(RaycastHit hit in allHit)
		{
			if(hit.distance < nearestDistance)
			{
				nearestDistance = hit.distance;
				nearest = hit.point;
			}
		}
		return nearest;
	}

	public static Vector3 ObjObjToLayer(Vector3 ori, Vector3 des, int layer)
	{
		Vector3 ori_des = des-ori;
		RaycastHit hit;
		LayerMask myLayer = 1 << layer;
		if(Physics.Raycast(ori, ori_des, out hit,Mathf.Infinity,myLayer))
			return hit.point;
		return new Vector3(0,0,0);
	}

	//查找子节点
	public static GameObject getChildByName(GameObject parent, string childName)
	{
		foreach(Transform child in parent.transform)
		{
			if(child.gameObject.name == childName)
			{
				return child.gameObject;
			}
		}
		return null;
	}

	//检测两个物体是否碰撞
	public static bool ObjCollideObj(Vector3 ori, Vector3 des, float distance)
	{
		float ox_dx = (ori.x-des.x)*(ori.x-des.x);
		float oy_dy = (ori.y-des.y)*(ori.y-des.y);
		if(ox_dx+oy_dy < distance*distance)
		{
			return true;
		}
		return false;
	}

	public static bool CollideDetect(CollideModel oriCM,CollideModel desCM)
	{
		try{
			CollideModel forwardCM;
			CollideModel backwardCM;
			if(oriCM.gameObject.transform.position.z >= desCM.gameObject.transform.position.z){
				forwardCM = oriCM;
				backwardCM = desCM;
			}else{
				forwardCM = desCM;
				backwardCM = oriCM;
			}
			Transform forward = forwardCM.transform;
			Transform backward = backwardCM.transform;
			if(backward.position.x < forward.position.x + forwardCM.radius 
			   && backward.position.x > forward.position.x - forwardCM.radius){
				if(backward.position.y<forward.position.y+forwardCM.radius && backward.position.y>forward.position.y-forwardCM.radius){
					return true;
				}
			}
			if(forward.position.x < backward.position.x + backwardCM.radius 
			   && forward.position.x > backward.position.x - backwardCM.radius){
				if(forward.position.y<backward.position.y+backwardCM.radius && forward.position.y>backward.position.y-backwardCM.radius){
					return true;
				}
			}
			
			return false;
		}catch(System.Exception){
			return false;
		}
	}

	static private Vector3 direction = Vector3.zero;
	static private Vector3 forward;
	static private float angle;
	public static float getPlayerAngle(GameObject player, GameObject mySelf)
	{
		direction = Vector3.zero;
		if(player == null)
		{
			if(Main.levelControl.GetPlayer() != null && Main.levelControl.GetPlayer().activeSelf)
				direction = Main.levelControl.GetPlayer().transform.position - mySelf.transform.position;
			else if(Main.levelControl.GetPlayer2() != null && Main.levelControl.GetPlayer2().activeSelf)
				direction = Main.levelControl.GetPlayer2().transform.position - mySelf.transform.position;
			else 
			{
				return 180f;
			}
		}else{

			direction = player.transform.position - mySelf.transform.position;
		}
		direction.z = 0;
		forward = new Vector3(-1f,0,0);
		angle = Mathf.Acos(Vector3.Dot(direction.normalized, forward.normalized))*57.29578f;
		if(forward.normalized.y < direction.normalized.y){
			angle = 180f-angle;
		}else{
			angle = 180f+angle;
		}
		return angle;
	}
}
