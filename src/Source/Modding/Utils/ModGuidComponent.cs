/*
 * Holds a serialized GUID string with a parsed cache, announces itself to the GUID manager on
 * Start, and notifies listeners when SetGUID succeeds.
 */
using System;
using UnityEngine;

namespace ModTorleNix
{
	public class ModGUIDComponent : MonoBehaviour
	{
		public delegate void ModGuidChangedCallback(ModGUIDComponent component, Guid guid);

		[SerializeField]
		private string guidString;

		private Guid guid;

		private ModGuidChangedCallback onGuidChanged;

		void Start()
		{
			ModGUIDComponentManager.Instance.Setup(this);
		}

		void Reset()
		{
			// Unity calls Reset when the component is added in the editor, giving each new
			// component a fresh GUID without firing the change callback.
			GenerateNewGUID();
		}

		public void AddGuidChangedCallback(ModGuidChangedCallback callback) { onGuidChanged += callback; }
		public void RemoveGuidChangedCallback(ModGuidChangedCallback callback) { onGuidChanged -= callback; }

		public void GenerateNewGUID()
		{
			guidString = Guid.NewGuid().ToString();

			Guid.TryParse(guidString, out guid);
		}

		public void SetGUID(Guid guid)
		{
			SetGUID(guid.ToString());
		}

		public void SetGUID(string guidString)
		{
			// On failure, TryParse sets guid to Guid.Empty while guidString keeps its old value,
			// so GetGUID later reparses that string.
			if (Guid.TryParse(guidString, out guid))
			{
				this.guidString = guidString;

				onGuidChanged?.Invoke(this, guid);
			}
			else
			{
				Debug.LogError("GUID isn't valid", gameObject);
			}
		}

		public Guid GetGUID()
		{
			// The parsed value is not serialized, so the first call after loading parses
			// guidString.
			if (guid == Guid.Empty)
			{
				Guid.TryParse(guidString, out guid);
			}

			return guid;
		}

		public string GetGUIDString()
		{
			return guidString;
		}
	}
}
