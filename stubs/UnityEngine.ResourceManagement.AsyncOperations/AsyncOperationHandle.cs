// Stand-in for Addressables' AsyncOperationHandle (always already done), not the real package.
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    // Yieldable like Unity's: as an IEnumerator it is finished at once.
    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        public AsyncOperationHandle(TObject result) { Result = result; }

        public TObject Result { get; }
        public bool IsDone => true;
        public AsyncOperationStatus Status => AsyncOperationStatus.Succeeded;
        public float PercentComplete => 1f;
        public TObject WaitForCompletion() => Result;

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }
}
