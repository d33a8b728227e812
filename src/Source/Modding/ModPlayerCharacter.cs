/*
 * An empty MonoBehaviour that serves as the player character type.
 */
using UnityEngine;

namespace ModTorleNix
{
	public class ModPlayerCharacter : MonoBehaviour
	{

	}
}
