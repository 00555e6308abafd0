using System;
using UnityEngine;

/// <summary>
/// Animator state behaviour that plays a sound when its state starts or after a delay, and stops it
/// when the state exits.
/// </summary>
public class SoundStateMachine : StateMachineBehaviour
{
    public TypeSound sound;///< Sonido a reproducir.
    public float timeToStart; ///< Tiempo de retardo para reproducir el sonido en segundos.
    
    public static Action<string> finishAnimation;
    private float timeToStartNormalize;///< timeToStart en escala 0 a 1.
    private AudioSource audioSource; ///<  AudioSource donde se depositará el sonido.
    private bool isSoundLaunched; ///<  Bandera para saber si se ha lanzado el sonido
    private bool isAnimationFinish;///<  Bandera para saber si ya finalizó su animación
    public bool loop;/// Realiza la repetición constante del sonido.
    public bool stopSound = true;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        isSoundLaunched = false;
        isAnimationFinish = false;
        // Talking mode stays off while the state plays and is turned back on in OnStateExit.
        SPermanetVariables.TalkingModeEnabled = false;
        
        if( timeToStart > 0)
        {   
            /// Para normalizar el tiempo, dividimos el tiempo que queremos entre la longitud de la animación.
            timeToStartNormalize = timeToStart / stateInfo.length;
        }else
        {
            SSoundManager.GetInstance().playSoundFX(sound, loop);
            isSoundLaunched = true;
        }
        
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Without a delay, timeToStartNormalize keeps its earlier value, but isSoundLaunched is
        // already set in OnStateEnter, so nothing plays twice.
        if(stateInfo.normalizedTime >= timeToStartNormalize && !isSoundLaunched)
        {
            isSoundLaunched = true;
            SSoundManager.GetInstance().playSoundFX(sound, loop);
        }else if(stateInfo.normalizedTime > 1 && !isAnimationFinish)
        {
            isAnimationFinish = true;
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // A looping sound is always stopped, since it would otherwise continue after the state
        // ends.
        if(stopSound || loop)
        {
            SSoundManager.GetInstance().stopSFX(sound);
        }
        SPermanetVariables.TalkingModeEnabled = true;
    }
}
