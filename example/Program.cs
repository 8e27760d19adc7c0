// The start: does the Unity host's part for a Classic match and prints what the game sends.
using System;
using BlackHole;
using BlackHole.Managers;
using BlackHole.Player;
using PathologicalGames;
using UnityEngine;
using ZallaVexFramework.Base;

GarvedexGameKernel.Get<AppFacade>().NotificationEvent += (name, body) => Console.WriteLine($"{Time.time,6:0.00}s  {name} {body}");
new GameObject("BlackHoles").AddComponent<SpawnPool>();
BlackHoleCtrl[] holes =
{
    Prefabs.Hole("Player", Vector3.zero).AddComponent<PlayerHoleCtrl>(),
    Prefabs.Hole("Ann", new Vector3(-10, 0, 0)).AddComponent<EnemyHoleCtrl>(),
    Prefabs.Hole("Bob", new Vector3(14, 0, 0)).AddComponent<EnemyHoleCtrl>(),
};
// x, z, ConsumeLevel, Score
int[,] props =
{
    { -10, 3, 0, 5 }, { -10, 5, 0, 5 }, { -10, 7, 0, 5 }, { -8, 9, 1, 10 },
    { 3, 0, 0, 5 }, { 5, 0, 0, 5 }, { 7, 0, 0, 5 }, { 9, 1, 1, 10 },
    { 16, 3, 0, 5 }, { 16, 6, 1, 10 }, { 0, 8, 2, 20 }, { 2, 10, 1, 10 },
};
for (int i = 0; i < props.GetLength(0); i++)
    Prefabs.Prop(new Vector3(props[i, 0], 0, props[i, 1]), props[i, 2], props[i, 3]);
// seconds, Horizontal, Vertical: the player's input over the match
float[,] steering = { { 3, 1, 0 }, { 3, 0, 0 }, { 4, -1, 0.5f }, { 8, 0, 0 }, { 1.1f, 1, -0.38f }, { 10.9f, 1, 0.2f } };
for (int i = 0; i < steering.GetLength(0); i++)
{
    Input.SetAxis("Horizontal", steering[i, 1]);
    Input.SetAxis("Vertical", steering[i, 2]);
    Engine.RunSeconds(steering[i, 0]);
}
foreach (BlackHoleCtrl hole in holes)
{
    HoleData data = hole.HoleData;
    Console.WriteLine($"{data.PlayerName}: level {data.CurrentHoleLevel}, score {data.CurrentScore_Total}, kills {data.CurrentKillCount_Total}, {hole.BlackHoleState}");
}
