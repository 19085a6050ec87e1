/*
 * Provides an application's file bytes by asking the repository for a local path and reading the
 * whole file into memory, using the description and _keepAlive held by the FileProvider base. A
 * null path yields null.
 */
using System.IO;
using PrideMex.Util;
using PrideMex.Util.Deployment;
using Talrotro.Util;

namespace PrideMex.Hosting.Silverlight
{
    public class StoringFileProvider: FileProvider
    {
        private readonly IApplicationRepository _repository;

        public StoringFileProvider(ApplicationDescription description, IApplicationRepository repository)
        : base(description)
        {
            _repository = repository;
        }

        protected override byte[] Retrieve(JaltetraFile file)
        {
            string path = _repository.DemandFilePath(_description, file, _keepAlive);
            if(null==path)
            {
                return null;
            }
            // Opened read-only while still letting others read or delete the file.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
            {
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                return bytes;
            }
        }
    }
}
