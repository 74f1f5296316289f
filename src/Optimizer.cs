/*
 * Toggles tagged objects by distance. Start collects the objects tagged gtag, and each Update,
 * while on is set, checks steps of them round-robin, deactivating those at or past squared
 * distance sqrDist and reactivating those within it.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour {

	public bool on=false;
	public float sqrDist;
	public int steps;
	
	public string gtag;
	
	private Vector3 vdist;
	private int x;
	private Transform tr;
	private GameObject[] g;
	private Transform[] trg;
	
	void Start() {
		tr=transform;
		// FindGameObjectsWithTag returns only active objects, so objects inactive at Start are
		// never managed.
		g=GameObject.FindGameObjectsWithTag(gtag);
		trg=new Transform[g.Length];
		for(int i=0;i<g.Length;i++) {
				trg[i]=g[i].transform;	
		}
		
		Debug.Log("<color=red>LOD OBJS = "+g.Length+"</color>");
	}
	
	void  Update() {
		if(on) {
		for(int i=1;i<=steps && g.Length>0;i++) {
			// x advances before use, so the first pass starts at index 1 and then wraps to 0;
			// destroyed entries are skipped.
			x++;
			if(x>=g.Length)
				x=0;
			
			if(g[x]!=null)
			{
				vdist=trg[x].position-tr.position;
				
				if(g[x].activeSelf)  {
					if(vdist.sqrMagnitude>=sqrDist) {
						g[x].SetActive(false);	
					}
				}
				else {
					if(vdist.sqrMagnitude<=sqrDist) {
						g[x].SetActive(true);
					}
				}
			}
		 }
		}
	}
}
