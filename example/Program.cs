// Plays Unity's part: creates the first scene's Entry object and runs frames until Game1 is loaded.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

GameObject entry = new GameObject("Entry");
entry.AddComponent<Entry>();
for (int frame = 0; frame < 600 && SceneManager.GetActiveScene().name != "Game1"; frame++)
{
    Engine.Step();
}
Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
