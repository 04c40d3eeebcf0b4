// The start: loads the scene, runs its first frame, then takes one console line at a time until the input ends.
using System;

Scene.Load();
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
    Scene.Run(line);
