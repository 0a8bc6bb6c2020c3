/*
 * Spawns a level's victims and any cops requested later. Awake records GhostFace's position and
 * rotation as the cop spawn spot, collects the objects tagged SpawnPoint and places one prefab per
 * entry of victimTypesToSpawn at a random unused spawn point, filling the static VictimList. Start
 * passes the number of non-cop victims to GameStateManager and starts a coroutine that checks
 * every 2 seconds for cops queued through SpawnACop. A queued cop spawns once the game is in Play
 * and the spot is clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VictimSpawner : MonoBehaviour {

    /// <summary>
    /// Entries beyond the number of spawn points are skipped, and None maps to no prefab.
    /// </summary>
    public Victim.VictimType[] victimTypesToSpawn;

    private List<GameObject> spawnPoints;
    
    public Transform maleNerdPrefab;
    public Transform maleArtStudentPrefab;
    public Transform stonerPrefab;
    public Transform filmBuffPrefab;
    public Transform jockPrefab;
    public Transform copPrefab;
    public Transform nerdGirlPrefab;
    public Transform cheerleaderPrefab;
    public Transform preppyGirlPrefab;
    public Transform slutPrefab;
    public Transform femaleArtStudentPrefab;
    public Transform gothPrefab;

    private int numCopsToSpawn;
    private Vector3 copSpawnPosition;
    private Quaternion copSpawnRotation;
    
    /// <summary>
    /// Static and recreated by each spawner's Awake. IsPositionClear reads it.
    /// </summary>
    public static List<Victim> VictimList;
    
    private GameObject ghostFace;
    
    void Awake() 
    {
        numCopsToSpawn = 0;
        ghostFace = GameObject.FindGameObjectWithTag("Player");
        // Cops appear where GhostFace stood when this Awake ran, not where it is now.
        copSpawnRotation = ghostFace.transform.rotation;
        copSpawnPosition = ghostFace.transform.position;
        spawnPoints = new List<GameObject>( GameObject.FindGameObjectsWithTag("SpawnPoint") );
        
        VictimList = new List<Victim>();
        
        SpawnVictims();
    }
    
	void Start() 
    {
        if(GameStateManager.Instance != null)
        {
            // Cops listed here don't count towards VictimCount.
            int victimCount = 0;
            foreach(Victim.VictimType victimType in victimTypesToSpawn)
            {
                if(victimType != Victim.VictimType.Cop)
                {
                    ++victimCount;
                }
            }
            GameStateManager.Instance.VictimCount = victimCount;
            GameStateManager.Instance.VictimsKilled = 0;
        }
        
        StartCoroutine(CopSpawner());
	}
    
    void SpawnVictims()
    {
        foreach(Victim.VictimType victimType in victimTypesToSpawn)
        {
            Transform spawnPoint = GetRandomSpawnPoint();
            
            if(spawnPoint != null)
            {
                SpawnVictimTypeAtSpawnPoint(victimType, spawnPoint);
            }
        }
    }
    
    void SpawnVictimTypeAtSpawnPoint(Victim.VictimType victimType, Transform spawnPoint)
    {
        SpawnVictimTypeAtSpawnPoint(victimType, spawnPoint.position, spawnPoint.rotation);
    }
    
    /// <summary>
    /// A type with no case, such as None, or an unassigned prefab spawns nothing and adds nothing
    /// to VictimList.
    /// </summary>
    void SpawnVictimTypeAtSpawnPoint(Victim.VictimType victimType, Vector3 position, Quaternion rotation)
    {
        Transform characterPrefab = null;

        switch(victimType)
        {
            case Victim.VictimType.Jock:
                characterPrefab = jockPrefab;
                break;
            case Victim.VictimType.MaleArtStudent:
                characterPrefab = maleArtStudentPrefab;
                break;
            case Victim.VictimType.MaleNerd:
                characterPrefab = maleNerdPrefab;
                break;
            case Victim.VictimType.FilmBuff:
                characterPrefab = filmBuffPrefab;
                break;
            case Victim.VictimType.Stoner:
                characterPrefab = stonerPrefab;
                break;
            case Victim.VictimType.Cop:
                characterPrefab = copPrefab;
                break;
            case Victim.VictimType.Cheerleader:
                characterPrefab = cheerleaderPrefab;
                break;
            case Victim.VictimType.Slut:
                characterPrefab = slutPrefab;
                break;
            case Victim.VictimType.FemaleNerd:
                characterPrefab = nerdGirlPrefab;
                break;
            case Victim.VictimType.FemaleArtStudent:
                characterPrefab = femaleArtStudentPrefab;
                break;
            case Victim.VictimType.Goth:
                characterPrefab = gothPrefab;
                break;
            case Victim.VictimType.PreppyGirl:
                characterPrefab = preppyGirlPrefab;
                break;
        }
        
        if(characterPrefab != null)
        {
            Transform victim = (Transform)Instantiate(characterPrefab, position, rotation);
            VictimList.Add(victim.GetComponent<Victim>());
        }
    }
    
    /// <summary>
    /// Removing the chosen point ensures each spawn point is used at most once. The point's own
    /// transform is moved to the jock prefab's height, so jockPrefab must be assigned.
    /// </summary>
    Transform GetRandomSpawnPoint()
    {
        if(spawnPoints.Count > 0)
        {
            int randomIndex = Random.Range ( 0, spawnPoints.Count );
            GameObject spawnPoint = spawnPoints[ randomIndex ];
            spawnPoints.Remove( spawnPoint );
            
            Vector3 position = spawnPoint.transform.position;
            position.y = jockPrefab.transform.position.y;
            spawnPoint.transform.position = position;
            
            return spawnPoint.transform;
        }
        
        return null;
    }
    
    /// <summary>
    /// Height is ignored. Living victims must be at least 0.5 units away, a squared distance of
    /// 0.25. GhostFace must be at least 2.5 units away, since 0.25 × 25 = 6.25 = 2.5². Dead victims
    /// don't block.
    /// </summary>
    public bool IsPositionClear(Vector3 pos)
    {
        float distFromPosToCheck = 0.5f;
        float sqrMagDistFromPosToCheck = distFromPosToCheck * distFromPosToCheck;
        
        for(int vIndex = 0; vIndex < VictimList.Count; ++vIndex)
        {
            Victim victim = VictimList[vIndex];
            
            if(victim.GetFear().IsDead() == false)
            {
                Vector3 vecToVictim = victim.transform.position - pos;
                vecToVictim.y = 0;
                
                if(vecToVictim.sqrMagnitude < sqrMagDistFromPosToCheck)
                {
                    return false;
                }
            }
        }
        
        Vector3 vecToGhostFace = ghostFace.transform.position - pos;
        vecToGhostFace.y = 0;
        
        if(vecToGhostFace.sqrMagnitude < sqrMagDistFromPosToCheck * 25)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Only queues a cop; several calls queue several cops, and CopSpawner spawns at most one per
    /// 2-second tick.
    /// </summary>
    public void SpawnACop()
    {
        ++numCopsToSpawn;
    }
    
    IEnumerator CopSpawner()
    {   
        while(true)
        {
            if(numCopsToSpawn > 0 && GameStateManager.Instance.CurrentState == GameStateManager.GameState.Play &&
                IsPositionClear(copSpawnPosition))
            {
                // Snaps the stored spawn height to the cop prefab's height.
                copSpawnPosition.y = copPrefab.transform.position.y;
                SpawnVictimTypeAtSpawnPoint(Victim.VictimType.Cop, copSpawnPosition, copSpawnRotation);
                DisableCorpseCollision();
                GameStateManager.Instance.UpdateMiniMap();
                
                // The cutscene runs while the CopSpawned tip is not in ShownTips. Otherwise the
                // tip is shown only while FirstLevelPlayed is false.
                if(Settings.Instance.ShownTips.Contains(TipMenu.Tip.CopSpawned) == false)
                {
                    GameStateManager.Instance.StartCutScene();
                }
                else if(Settings.Instance.Global.FirstLevelPlayed == false)
                {
                    GameStateManager.Instance.ShowTip(TipMenu.Tip.CopSpawned);
                }
                
                numCopsToSpawn--;
            }
            
            yield return new WaitForSeconds(2);
        }
    }
    
    /// <summary>
    /// Reapplies IgnoreCollision on every corpse so that the newly spawned cop also passes through
    /// bodies.
    /// </summary>
    void DisableCorpseCollision()
    {
        UnityEngine.Object[] allVictims = FindObjectsOfType(typeof(Victim));
        
        foreach(Victim victim in allVictims)
        {
            if(victim.GetFear().IsDead())
            {
                victim.DisableCollisionWithOtherCharacters();
            }
        }
    }
    
    
    public void OnDrawGizmos()
    {
    }
}
