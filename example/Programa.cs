// The start: builds the scene, runs the first frame, then reads one command a line from standard
// input and runs the frames after it, until the input ends or the app quits.
using System;
using UnityEngine;
using Vuforia;

public static class Programa
{
    public static void Main()
    {
        Escena.Construir();
        Console.WriteLine("Cámara AR: " + DigitalEyewearBehaviour.Instance.gameObject.name);
        string comando;
        while (!Application.cerrada && (comando = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + comando);
            Escena.Ejecutar(comando);
        }
        if (Application.cerrada)
            Console.WriteLine("La aplicación se cerró.");
    }
}
