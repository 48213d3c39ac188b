using UnityEngine;

/// <summary>
/// Holds a file name for a loading test; Update does nothing.
/// </summary>
public class LoadWWWFileTester : MonoBehaviour {
	private string fileName = "ServerDataExcelEntity.bytes";

	// Update is called once per frame
	void Update() {
	}
}
