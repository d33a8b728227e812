/*
 * An empty MonoBehaviour that serves as the player controller type.
 */
using UnityEngine;

namespace ModTorleNix
{
	public class ModPlayerController : MonoBehaviour
	{


	}
}
