using UnityEngine;
using DG.Tweening;

public class Timer : MonoBehaviour {

	//Delegate que indica que ha pasado cierto tiempo sin interacción.
	public delegate void InteractionTimerOver();
	//Delegate que indica que el power up de speedhint ha terminado su duración.
	public delegate void WordHintOver();
	//Delegate que indica que apareció el powerup de recompensar por ver un video al terminar un nivel.
	public delegate void PowerUpForAds();

	//Eventos
	public static event WordHintOver OnWordHintOver;
	public static event PowerUpForAds OnPowerUpForAds;
	public static event InteractionTimerOver OnInteractionTimerOver;

	//Variables de control del tiempo sin interacción.
	float timeSinceLastInteraction;
	float time;
	bool paused;

	//Variables de control del SpeedWord
	float wordHintTimer;
	bool wordHintActive;

	//Variable de control del power Up de recompensa de video al terminar un nivel.
	bool freePowerUpCheck = true;


	void Start () {
		time = 0;
		timeSinceLastInteraction = 0;
		// Starts paused, so nothing is counted until setPause(false) is called.
		paused = true;

		// The ad reward stays available while today's count of shown ad rewards is below the
		// daily maximum; once the count reaches it, no offer is made this level.
		if(GameManager.instance.settingGetMaxVideoAdsPowerUpDay() > GameManager.instance.playerGetNumberOfVideoAdsForPowerUpsShownToday()){
			freePowerUpCheck = true;
		} else {
			freePowerUpCheck = false;
		}
	}

	void Update () {
		if(paused){
			return;
		}
		time += Time.deltaTime;
		timeSinceLastInteraction += Time.deltaTime;

		//Cada 10 segundos sin jugar salta este evento.
		if(timeSinceLastInteraction > 10){
			onInteractionTimerOver();
			timeSinceLastInteraction = 0;
		}

		if(freePowerUpCheck){
			//Si no se ha mostrado el recordatorio de video y se cumplen los segundos mínimos entonces comprobamos la probabilidad de aparición.
			if(time >= GameManager.instance.settingGetAdsPowerUpsMinNumberOfSeconds()){
				// Random.Range with ints excludes the upper bound, giving 1 to 100, so a
				// probability setting of 30 means a 30 in 100 chance and 0 means never.
				int randomNumber = Random.Range(1, 101);
				//Próbabilidad de aparición y no debe haber aparecido aun.
				if(randomNumber <= GameManager.instance.settingGetAdsPowerUpsProbabilitiesOfAppearing() && OnPowerUpForAds != null){
					OnPowerUpForAds();
				}
				//Sólo aparece una vez por nivel.
				freePowerUpCheck = false;
			}
		}
		//SpeedWord
		if (wordHintTimer > 0) {
			wordHintTimer -= Time.deltaTime;
		} else if (wordHintActive) {
			wordHintActive = false;
			onWordHintOver ();
		}

		
	}

	//Función llamada para pausar o despausar el juego.
	public void setPause(bool pauseAux){
		paused = pauseAux;
	}

	//Se obtiene el tiempo que ha estado el jugador intentando superar el nivel.
	public float timeSpentForLevel(){
		return time;
	}

    //Función que establece un tiempo sobre el que empezar a contar.
	public void setStartingTime(int startingTime){
		// Lets a level resume counting from a saved whole number of seconds.
		time = startingTime * 1f;
	}

    //Función que indica que se ha realizado una interacción.
	public void interactionMade(){
		timeSinceLastInteraction = 0;
	}

    //Función que salta cuando ha pasado el tiempo sin interacción.
	public void onInteractionTimerOver(){
		if(OnInteractionTimerOver != null){
			OnInteractionTimerOver();
		}
	}

    //Función que activa el contador de power up de pista de palabra.
	public void wordHintStart(float powerUpTime) {
		wordHintTimer = powerUpTime;
		wordHintActive = true;
	}
    //Función que detiene el contador de power up de pista de palabra.
	public void wordHintStop() {
		// Clearing the active flag here means stopping early never raises OnWordHintOver.
		wordHintTimer = 0;
		wordHintActive = false;
	}
    //Función para tratamiento cuando ha terminado el tiempo del power up de pista de palabra.
	public void onWordHintOver() {
		if (OnWordHintOver != null) {
			OnWordHintOver();
		}
	}



}
