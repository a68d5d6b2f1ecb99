/*
 * Keeps the live fish, keyed by server fish id, and shares them with DroidControl. CreatFish
 * spawns pooled prefabs onto paths from the PathControl copy made by SetPath, which has to run
 * first because PATH starts null. The dead callback given to each fish calls removeFish, which
 * returns the fish to the pool, tells DroidControl.KillFish and drops the key. Queries scan the
 * dictionary for lock candidates, screen checks and net hits.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class DroidFishManager : MonoBehaviour {
    private DroidControl    DC;
    private GameDatabase    GD;
    private GameSetting     GS;
    private Dictionary<string,FishControl>  AllFishList = new Dictionary<string, FishControl>();
    public  PathControl     NormalGamePathControl;
    public  PathControl     PKGamePathControl;
    private PathControl     PATH;
    void Start () {
        DC = this.gameObject.GetComponent<DroidControl> ();
        GD = DC.GD;
        GS = DC.GS;
        NormalGamePathControl.gameObject.SetActive (false);
        PKGamePathControl.gameObject.SetActive (false);
    }

    /// <summary>
    /// A duplicate id only logs a warning; the newly spawned fish is then not tracked.
    /// </summary>
    private void addFish(string key, FishControl fish){
        if(AllFishList.ContainsKey(key)){
            Debug.LogWarning("[Fish Manager] Already Has FishId in List!");
        }else{
            AllFishList.Add(key, fish);
        }
    }
    private void removeFish(string key){
        FishControl fish = getFish(key);
        if(fish != null){
            DC.PutIntoPool(SystemPoolType.FishPool, fish.transform);
            DC.KillFish(key);
            AllFishList.Remove(key);
        }else{
            Debug.LogWarning("[Fish Manager] Try to Remove an UnRegisted Fish!");
        }
    }

    private FishControl getFish(string key){
        FishControl fish = null;
        if (AllFishList.ContainsKey (key)) {
            fish = AllFishList[key];
        }
        return fish;
    }
    /// <summary>
    /// Replaces any earlier path copy. Type values 11 to 13 use the PK paths. Seats above 1 get
    /// reversed paths rotated 180°, matching the mirrored coordinates in onUserFire.
    /// </summary>
    public void SetPath(SceneDetailType type, int shipIndex){
        if (PATH != null) {
            GameObject.DestroyImmediate (PATH.gameObject);
        }
        switch ((int)type) {
            case 11:
            case 12:
            case 13:
                PATH = (PathControl)GameObject.Instantiate (PKGamePathControl);
                break;
            default:
                PATH = (PathControl)GameObject.Instantiate (NormalGamePathControl);
                break;
        }
        PATH.gameObject.SetActive (true);
        PATH.renewAllPath ();
        if (shipIndex > 1) {
            PATH.ReverseAllPath ();
            PATH.transform.localEulerAngles = new Vector3 (180f, 180f, 0f);
        }
    }

    public FishControl GetFish(string key){
        return getFish (key);
    }
    /// <summary>
    /// Only triggers the fish's death; this method does not remove the entry, which removeFish does
    /// through the dead callback given at creation.
    /// </summary>
    public void KillFish(string fishId){
        FishControl fish = getFish(fishId);
        if(fish != null){
            fish.OnDead();

        }
    }

    /// <summary>
    /// pathIndex is the fish's position within its group, passed on to PATH.GetPath together with
    /// the path id.
    /// </summary>
    private void CreatFish(string fishId, string fishType, string pathId, int pathIndex, int sign){
        Transform trans = getFishTrans(fishType);

        float  pathOffset;
        SWS.PathManager path = PATH.GetPath(pathId, out pathOffset, pathIndex);
        FishControl fish = trans.gameObject.GetComponent<FishControl>();
        FishInfo   info = GD.GetFishInfo(fishType);
        fish.OnInit(fishId, path, pathOffset, info.speed, info, 0,
            (string id) => { removeFish(id); },                    //dead
            (string id) => { return; },   //bulletHit
            (Vector3 pos) => { return IsInScreen(pos); }, // isInsceen
            (string id) => { return false; }            //isTargeted
        );

        addFish(fishId, fish);
    }
    /// <summary>
    /// ids and signList are parallel arrays; signList must be at least as long as ids.
    /// </summary>
    public void CreatFish(string fishType, string pathId, string[] ids, string[] signList) {
        for (int i=0;i<ids.Length;i++) {
            CreatFish(ids[i],fishType,pathId,i,int.Parse(signList[i]));
        }
    }

    Transform   getFishTrans(string fishId){
        GameObject fishPrefab = GD.GetFishPrefab(fishId);
        return PoolManager.Pools["FishPool"].Spawn(fishPrefab.transform);

    }
    public bool IsInScreen(Vector3 pos){
        // Compares x to the left and right edges and y to the back and forward edges; points
        // exactly on an edge count as on screen.
        if (pos.x > GS.screenEdge.maxRight || pos.x < GS.screenEdge.maxLeft || pos.y < GS.screenEdge.maxBack || pos.y > GS.screenEdge.maxForward) {
            return false;
        } else {
            return true;
        }
    }

    /// <summary>
    /// Uses a square of half-width netSize on x and y. The fish that was hit is listed first and
    /// skipped in the scan so it appears only once.
    /// </summary>
    public FishControl[] GetFishInNet(Vector3 centerPos, float netSize, FishControl hittedFish = null){
        List<FishControl> list = new List<FishControl>();
        if (hittedFish != null) {
            list.Add (hittedFish);
        }
        foreach (KeyValuePair<string,FishControl> item in AllFishList) {
            FishControl fish = item.Value;
            if (hittedFish != null) {
                if (hittedFish.id == fish.id) {
                    continue;
                }
            }
            Vector3 fishPos = fish.transform.position;
            if (fishPos.x >= centerPos.x - netSize && fishPos.x <= centerPos.x + netSize &&
                fishPos.y >= centerPos.y - netSize && fishPos.y <= centerPos.y + netSize) {
                list.Add (fish);
            }
        }
        return list.ToArray();
    }
    public string[] GetAllAliveFish(){
        List<string> list = new List<string>();
        foreach (KeyValuePair<string,FishControl> item in AllFishList) {
            FishControl fish = item.Value;
            list.Add (fish.id);
        }
        return list.ToArray();
    }
    public void SpeedUpAllFish(){
        foreach (KeyValuePair<string,FishControl> item in AllFishList) {
            FishControl fish = item.Value;
            fish.OnSpeedUp(80);
        }
    }
    /// <summary>
    /// Picks the highest lockWeight among lockable, on-screen, living fish. The weight must exceed
    /// 0, and on a tie the first fish found is kept.
    /// </summary>
    public FishControl GetFishToLock(){
        FishControl res = null;
        int maxWeight = 0;
        foreach (KeyValuePair<string,FishControl> item in AllFishList) {
            FishControl fish = item.Value;
            if (fish.canLock && fish.isInScreen() && !fish.isDeadFish && fish.lockWeight > maxWeight) {
                res = fish;
                maxWeight = fish.lockWeight;
            }	
        }
        return res;
    }
}
