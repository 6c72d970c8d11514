/*
 * Sets the thunder object's rotation to fixed Euler angles: Rote1 and Rote4 both reset it to zero,
 * Rote2 turns it 180 degrees about Z, and Rote3 turns it 180 degrees about Y.
 */
using UnityEngine;

public class VolcanoCloudThunder : MonoBehaviour 
{
	public GameObject volcanoCloudThunder;

	public void VolcanoCloudThunderRote1()
	{
		volcanoCloudThunder.transform.rotation = Quaternion.Euler(0, 0, 0);
	}

	public void VolcanoCloudThunderRote2()
	{
		volcanoCloudThunder.transform.rotation = Quaternion.Euler(0, 0, 180);
	}

	public void VolcanoCloudThunderRote3()
	{
		volcanoCloudThunder.transform.rotation = Quaternion.Euler(0, 180, 0);
	}

	public void VolcanoCloudThunderRote4()
	{
		volcanoCloudThunder.transform.rotation = Quaternion.Euler(0, 0, 0);
	}
}
