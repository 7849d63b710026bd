/*
 * Holds particle holder references and an active holder chosen through SetActiveParticle, reached
 * through a static instance set in Awake.
 */
using UnityEngine;

public class ParticleEmitterManager : MonoBehaviour {

	public GameObject topParticleHolder;
	public GameObject rightParticleHolder;
	public GameObject activeParticleHolder;
	public static ParticleEmitterManager _instance;

	public GameObject roseParticle;

	void Awake(){
		_instance = this;
	}

	public void SetActiveParticle( GameObject particleOrigin ){
		activeParticleHolder = particleOrigin;
	}

	public void PlayActiveParticle(){
		// Without an active holder, a warning is logged and nothing plays.
		if (activeParticleHolder == null) {
			Debug.Log ("WARNING activeParticleNull");
			return;
		}

	}

	public void PlayTopParticle(){
	}
	public void PlayRightParticle(){
	}

	public void PlayRoseParticle( Vector3 spawnPos ){
	}


	private void PlayRandomParticle(){
		// Range(0, 2) returns 0 or 1, so each side is picked about half the time.
		int randomInt = Random.Range ( 0 , 2 );
		if( randomInt == 1 ){
			PlayTopParticle();
		}else{
			PlayRightParticle();
		}
	}
}
