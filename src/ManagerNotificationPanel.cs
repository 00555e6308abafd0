/*
 * Slides notification objects in and out as a stack of screen slots. Awake copies each
 * notification's UIPositionTween From/To pair into per-slot arrays. playTween gives the first idle
 * notification of the requested type the slot at countNotifications, so each newly shown one lands
 * in the next slot. reverseTween hides the first playing one of that type and frees a slot. Slot
 * order is the order of the notifications array.
 */
using System;
using UnityEngine;

public class ManagerNotificationPanel : MonoBehaviour
{
    [Serializable]
    public enum notificationType
    {
        NT_CLOTHES,    
        NT_FEATURETV,          
        NT_DECORATION, 
        NT_NONE
    }

    [Serializable]
    public struct notificationsData
    {
        public GameObject  gameobject;
        public notificationType type;
    }

	/// <summary>
	/// Each entry needs a UIPositionTween on its gameobject; its array index also defines a slot
	/// whose positions are captured in Awake.
	/// </summary>
	public notificationsData[] notifications;

    /// <summary>
    /// Indexed by slot, not by notification, and captured only once, because fillPositionTween
    /// later overwrites the tweens' own From/To.
    /// </summary>
    private Vector2[] positionFromNotifications; 
    private Vector2[] positionToNotifications;

    /// <summary>
    /// Number of notifications currently shown, which is also the slot index the next one will use;
    /// kept within 0..notifications.Length.
    /// </summary>
    private int countNotifications; 
	

    void Awake()
    {   
        positionFromNotifications = new Vector2[notifications.Length];  
        positionToNotifications = new Vector2[notifications.Length];  

        // Must run before any fillPositionTween call; capturing afterwards would record positions
        // already reassigned to other slots.
        keepPositionNotifications();        
    }

    void keepPositionNotifications()
    {
        for (int i = 0; i < notifications.Length; i++)
        {          
			positionFromNotifications [i] = notifications [i].gameobject.GetComponent<UIPositionTween>().From;
			positionToNotifications [i] = notifications [i].gameobject.GetComponent<UIPositionTween>().To;  
        }
    }
     
	/// <summary>
	/// If every notification of this type is already playing, nothing happens. Example: with two
	/// shown, countNotifications is 2, so the new one takes slot 2's positions and the count
	/// becomes 3.
	/// </summary>
	public void playTween(notificationType type)
    {
		for (int i = 0; i < notifications.Length; i++) 
        {         
			if (type == notifications [i].type) 
			{ 
				if(!notifications[i].gameobject.GetComponent<UIPositionTween>().isPlayed ())
				{
					fillPositionTween (i);
					notifications [i].gameobject.GetComponent<UIPositionTween> ().PlayTween (false);
					++countNotifications;
					
					if (countNotifications > notifications.Length)
						countNotifications = notifications.Length;
					break;  
				}
			}                                
        }      
    }
     
	/// <summary>
	/// Other shown notifications keep their positions; lowering the count lets the next playTween
	/// reuse the highest slot index.
	/// </summary>
	public void reverseTween(notificationType type)
    {                 
		for (int i = 0; i < notifications.Length; i++) 
        {         
			if(type == notifications[i].type)
			{
				if(notifications[i].gameobject.GetComponent<UIPositionTween>().isPlayed())
				{              
					notifications[i].gameobject.GetComponent<UIPositionTween>().ReverseTween();    
					--countNotifications;
					if (countNotifications < 0)
						countNotifications = 0;

					break;
				}
			}                                
        }    
    }  
     
    void fillPositionTween(int index)
    {	        
        // Snapping to the slot start keeps the tween from starting wherever the object was last
        // left.
        notifications[index].gameobject.transform.localPosition = positionFromNotifications [countNotifications];
		notifications[index].gameobject.GetComponent<UIPositionTween>().From = positionFromNotifications [countNotifications];
		notifications[index].gameobject.GetComponent<UIPositionTween>().To   = positionToNotifications   [countNotifications];      
    } 
}
