using System;
using FindBookLiteLib;
using FindBookLiteService;
using Xunit;

namespace FindBookLite.Tests
{
    /// <summary>
    /// The web service stand-in on the tests' WSURL, for the tests of the "Service" collection.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        private BookService service;

        public ServiceFixture()
        {
            Start();
        }

        public void Start()
        {
            service = new BookService(Config.WSURL);
            service.Start();
        }

        public void Stop()
        {
            service.Stop();
        }

        public void Dispose()
        {
            Stop();
        }
    }

    [CollectionDefinition("Service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
