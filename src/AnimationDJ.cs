using System.Collections;
using UnityEngine;

/// <summary>
/// Loops the DJ deck's texture frames while the DJ plays: each frame is a texture offset of one
/// material of this object's renderer, as AnimatedDjTexture uses. Stopping goes back to frame 0.
/// </summary>
public class AnimationDJ : MonoBehaviour
{
	public int materialNumber;
	public Vector2[] Offset;
	public float frameTime = 0.1f;

	private Coroutine m_Coroutine;

	public void startCoroutine()
	{
		stopCoroutine();
		if (Offset != null && Offset.Length > 0)
		{
			m_Coroutine = StartCoroutine(loopFrames());
		}
	}

	public void stopCoroutine()
	{
		if (m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
		setFrame(0);
	}

	IEnumerator loopFrames()
	{
		for (int frame = 0; ; frame = (frame + 1) % Offset.Length)
		{
			setFrame(frame);
			yield return new WaitForSeconds(frameTime);
		}
	}

	void setFrame(int frame)
	{
		Renderer deck = GetComponent<Renderer>();
		if (deck != null && Offset != null && frame < Offset.Length)
		{
			deck.materials[materialNumber].SetTextureOffset("_TextureSample0", Offset[frame]);
		}
	}
}
