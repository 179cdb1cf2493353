/// <summary>
/// Layer numbers the effects compare a renderer's layer with. Object is the layer of the small
/// objects a model carries; it has the number of ECLayer.MiscObject.
/// </summary>
public enum UnityLayer
{
    Object = 12
}
