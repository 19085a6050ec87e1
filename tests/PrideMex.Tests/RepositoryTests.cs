using System;
using System.IO;
using PrideMex.Util.Deployment;
using Xunit;

namespace PrideMex.Tests
{
    public class RepositoryTests : IDisposable
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), "pridemex-repo-" + Guid.NewGuid().ToString("N"));
        readonly LocalApplicationRepository _repository;

        public RepositoryTests()
        {
            string sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Applications", "SAMPLE.APP", "1.0.0.0");
            foreach (string version in new[] { "1.0.0.0", "2.0.0.0" })
            {
                string target = Path.Combine(_folder, "SAMPLE.APP", version);
                Directory.CreateDirectory(target);
                File.Copy(Path.Combine(sample, "SampleApp.dll"), Path.Combine(target, "SampleApp.dll"));
                File.WriteAllText(Path.Combine(target, "application.xml"), File.ReadAllText(Path.Combine(sample, "application.xml"))
                    .Replace("<Version>1.0.0.0</Version>", "<Version>" + version + "</Version>")
                    .Replace("0b8e5c3d-1f2a-4d6e-8b7c-9a0f1e2d3c4b", "0b8e5c3d-1f2a-4d6e-8b7c-9a0f1e2d3c4" + version[0]));
            }
            _repository = new LocalApplicationRepository(_folder, null);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void LatestAllowedVersionLaunchesUnlessAnotherIsForced()
        {
            Assert.Equal("2.0.0.0", _repository.GetApplicationDescription("SAMPLE.APP", null).Version.ToString());
            Assert.Equal("1.0.0.0", _repository.GetApplicationDescription("SAMPLE.APP", "1.0.0.0;MODE=X").Version.ToString());
            Assert.Null(_repository.GetApplicationDescription("SAMPLE.APP", "3.0"));

            _repository.ForceCurrentVersion("SAMPLE.APP", "1.0");
            Assert.Equal("1.0.0.0", _repository.GetForcedVersion("SAMPLE.APP").Version);
            Assert.Equal("1.0.0.0", _repository.GetApplicationDescription("SAMPLE.APP", "obtain-from-server").Version.ToString());
            Assert.Equal("2.0.0.0", _repository.GetApplicationDescription("SAMPLE.APP", "2.0.0.0").Version.ToString());
            Assert.Throws<ArgumentException>(() => _repository.ForceCurrentVersion("SAMPLE.APP", "3.0"));

            _repository.ForceCurrentVersion("SAMPLE.APP", "");
            Assert.Null(_repository.GetForcedVersion("SAMPLE.APP").Version);
        }

        [Fact]
        public void InstalledCheckAndMatchingDescriptionFollowTheMetadata()
        {
            ApplicationDescription description = _repository.GetApplicationDescription("SAMPLE.APP", "1.0.0.0");
            Assert.True(_repository.IsVersionInstalled(description.ApplicationId, description.VersionId));
            Assert.False(_repository.IsVersionInstalled(description.ApplicationId, Guid.NewGuid().ToString()));

            Assert.Equal("2.0.0.0", _repository.GetMatchingAppDescription("SampleApp", new Version(2, 0, 0, 0)).Version.ToString());
            Assert.Null(_repository.GetMatchingAppDescription("OtherApp", null));
            Assert.Equal(Path.Combine(description.LocalDirectory, "SampleApp.dll"),
                _repository.DemandFilePath(description, description.VersionManifest.Files[0], false));
            Assert.NotNull(description.VersionManifest.Files[0].FullAssemblyName);
        }
    }
}
