/*
 * Declares an interface with no members, implemented by ChunkDataHandler.
 */
namespace Core.Interfaces
{
    public interface IChunkDataHandler
    {
    }
}
