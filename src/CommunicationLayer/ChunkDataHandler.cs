/*
 * Declares an implementation of IChunkDataHandler with no members of its own.
 */
using Core.Interfaces;

namespace CommunicationLayer
{
    public class ChunkDataHandler : IChunkDataHandler
    {
    }
}
