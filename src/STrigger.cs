/*
 * Raises m_Trigger with this object's collision type and stored prefab type when a given collider
 * enters its trigger volume. An Appear trigger reacts only to an object named ColliderRight, and a
 * Dissapear trigger only to ColliderLeft.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class MyTrigger : UnityEvent<CollisionType, TypePrefabCreate>
{
}

public class STrigger : MonoBehaviour {

	public CollisionType m_CollType;
	public MyTrigger m_Trigger;
	private const string m_CollRight = "ColliderRight";
	private const string m_CollLeft = "ColliderLeft";

	private TypePrefabCreate m_TypePrefab;

	public CollisionType getType(){
		return this.m_CollType;
	}

	/// <summary>
	/// Must be set before the collision for listeners to receive a meaningful prefab type; until
	/// then the enum's default value is sent.
	/// </summary>
	public void setTypePrefab(TypePrefabCreate type){
		this.m_TypePrefab = type;
	}

	void OnTriggerEnter(Collider collisionInfo){
		if (collisionInfo.name.CompareTo (m_CollRight) == 0 && m_CollType == CollisionType.Appear) {
			m_Trigger.Invoke (this.m_CollType, m_TypePrefab);
		} else if (collisionInfo.name.CompareTo (m_CollLeft) == 0 && m_CollType == CollisionType.Dissapear) {
			m_Trigger.Invoke (this.m_CollType, m_TypePrefab);
		}
	}
}
