/*
 * Counts the TournamentButton objects under this object's TournamentList every frame, also in the
 * editor, and publishes the count through the static TournamentCount.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TournamentCounter : MonoBehaviour {

    public int tournamentCount = 0;
    public static int TournamentCount
    {
        get;
        set;
    }

    TournamentList tournamentList;
	
    void Start()
    {
    }
    
    void Update()
    {
        tournamentList = GetComponent<TournamentList>();
        tournamentCount = tournamentList.GetComponentsInChildren<TournamentButton>().Length;
        TournamentCount = tournamentCount;
    }
}
