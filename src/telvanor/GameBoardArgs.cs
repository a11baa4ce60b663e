/*
 * Pairs an integer state with the IGameBase it came from; both are set once by the constructor and
 * read-only afterwards.
 */
namespace telvanor
{
    public sealed class GameBoardArgs
    {
        public GameBoardArgs(int r, IGameBase src)
        {
            State = r;
            Source = src;
        }

        int _state;
        public int State 
        {
            get { return _state; }
            private set { _state = value; }
        }

        IGameBase _reason;
        public IGameBase Source 
        {
            get { return _reason; }
            private set { _reason = value; }
        }
    }
}
