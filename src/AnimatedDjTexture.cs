using UnityEngine;

public class AnimatedDjTexture : MonoBehaviour {
	public int materialNumber;
	public Vector2[] Offset;
	private int currentOffset;
	private int previousOffset;
	public float OffsetIdx = -1;
	
	// Use this for initialization
	void Start () {
		// With no renderer the component disables itself, so Update never runs.
		enabled = FindAnimatedTexture();
	}
	
	// Update is called once per frame
	void Update () 
	{
		SetAnimatedTextureOffset();
	}
	
	bool FindAnimatedTexture()
	{
		bool returnVal;
		if(! GetComponent<Renderer>())
		{
			Debug.LogError("Error in AnimatedDjTexture: Could not find a renderer on this object.");
			returnVal = false;
		}
		else
		{
			returnVal = true;
		}
		return returnVal;
	}
	
	void SetAnimatedTextureOffset()
	{
		// OffsetIdx is the animated index; -1, its default, leaves the texture as it is.
		if(OffsetIdx >= 0)
		{
			currentOffset = (int)OffsetIdx;
		}
		// Writes only when the index changes; reading Renderer.materials makes instanced copies of
		// the materials.
		if(currentOffset != previousOffset)
		{
            GetComponent<Renderer>().materials[materialNumber].SetTextureOffset("_TextureSample0", Offset[currentOffset]);
			previousOffset = currentOffset;
		}
	}
}
