/*
 * Holds an InfoWorker and an InfoWorkerExport together in one object.
 */
using ArchiveDataControlLibrary.HelperClasses;


namespace ArchiveDataControlLibrary
{
    class WorkerMultipleParameters
    {
        public InfoWorker infoworker;
        public InfoWorkerExport infoworkerexport;
    }
}
