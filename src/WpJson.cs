using System;

/// <summary>
/// The web page that ModeloVista.verificarActualizacion reads: its id, and the rendered title
/// (the published version number) and content (the message shown with the update offer).
/// </summary>
[Serializable]
public class WpJson
{
    public int id;
    public Renderizado title;
    public Renderizado content;

    [Serializable]
    public class Renderizado
    {
        public string rendered;
    }
}
