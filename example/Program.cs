using System;
using System.Linq;
using UnityEngine;

// The host's part of the start: scene 0 is registered and loaded, then each line of input names the
// keys held (w a s d for the axes, shift to sneak, k for the switch) and a number of frames of 1/60 s.
T Find<T>()
{
  return Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);
}

Engine.RegisterScene(0, Level.Build);
Engine.Load(0);
GameObject player = GameObject.FindGameObjectWithTag(Tags.player);
Console.WriteLine("Scene 0 loaded. Type the keys held and a number of frames, e.g. \"w shift 60\".");
string line;
while ((line = Console.ReadLine()) != null)
{
  string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
  string held = string.Concat(words.SkipLast(1).Where(w => w != "shift"));
  if (words.Length == 0 || !int.TryParse(words[^1], out int frames) || frames < 1 || held.Any(c => !"wasdk".Contains(c)))
  {
    Console.WriteLine("? give the keys held (w a s d, shift, k) and a number of frames above 0");
    continue;
  }
  Input.SetAxis("Horizontal", (held.Contains('d') ? 1 : 0) - (held.Contains('a') ? 1 : 0));
  Input.SetAxis("Vertical", (held.Contains('w') ? 1 : 0) - (held.Contains('s') ? 1 : 0));
  Input.SetKey(KeyCode.LeftShift, words.Contains("shift"));
  Input.SetKey(KeyCode.K, false);
  Input.SetKey(KeyCode.K, held.Contains('k'));
  for (int i = 0; i < frames; i++)
  {
    Engine.Frame(1 / 60f);
    if (GameObject.FindGameObjectWithTag(Tags.player) != player)
    {
      player = GameObject.FindGameObjectWithTag(Tags.player);
      Console.WriteLine("Scene 0 loaded again.");
    }
  }
  string open = string.Join(" ", Engine.objects.Where(o => o.GetComponent<DoorController>() != null && o.GetComponent<Animator>().GetBool("IsOpen")).Select(o => o.name));
  Console.WriteLine($"player {player.transform.position} key {(player.GetComponent<PlayerController>().hasKey ? "yes" : "no")}"
    + $" health {player.GetComponent<PlayerHealth>().health} alarm {(Find<GameManager>().alermOn ? "on" : "off")}"
    + $" guard {GameObject.FindGameObjectWithTag(Tags.enemy).transform.position} open doors: {(open == "" ? "none" : open)}");
}
