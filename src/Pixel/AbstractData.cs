namespace Pixel
{
    /// <summary>
    /// A table row; GetKey is the id its table looks it up by.
    /// </summary>
    public abstract class AbstractData
    {
        public abstract string GetKey();
    }
}
