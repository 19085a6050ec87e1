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
            HostSession.InstallSample(_folder, "1.0.0.0");
            HostSession.InstallSample(_folder, "2.0.0.0");
            _repository = new LocalApplicationRepository(_folder, null);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
            if (Directory.Exists(_folder + "-dev"))
            {
                Directory.Delete(_folder + "-dev", true);
            }
        }

        [Fact]
        public void DevelopmentApplicationsReplaceTheirEarlierLoadAndTakeTheirGrant()
        {
            string devApps = _folder + "-dev";
            HostSession.InstallSample(devApps, "3.0.0.0");
            var repository = new LocalApplicationRepository(_folder, devApps);
            Assert.Equal("2.0.0.0", repository.GetApplicationDescription("SAMPLE.APP", null).Version.ToString());

            repository.LoadDevApps();
            ApplicationDescription devVersion = repository.GetApplicationDescription("SAMPLE.APP", null);
            Assert.Equal("3.0.0.0", devVersion.Version.ToString());
            Assert.True(devVersion.IsDevApp);
            repository.SetDevAppCasPolicy(Path.Combine(devVersion.LocalDirectory, "SampleApp.dll"), 2);
            Assert.Equal(2, repository.GetApplicationDescription("SAMPLE.APP", null).TrustLevel);

            Directory.Delete(Path.Combine(devApps, "SAMPLE.APP", "3.0.0.0"), true);
            repository.LoadDevApps();
            Assert.Equal("2.0.0.0", repository.GetApplicationDescription("SAMPLE.APP", null).Version.ToString());
            Assert.Throws<InvalidOperationException>(() => _repository.LoadDevApps());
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
