using System;
using System.Collections.Generic;
using BRAROTIA.Common;

namespace BRAROTIA.Connection
{
    /// <summary>
    /// Paths the server answers itself: an embedded resource of this assembly, or a handler.
    /// Paths match without regard to case.
    /// </summary>
    public class RouteCollection
    {
        private class Route
        {
            public string Resource;
            public Func<ConnectionContext, bool> Handler;
        }

        private readonly Dictionary<string, Route> _routes = new Dictionary<string, Route>(StringComparer.OrdinalIgnoreCase);

        public void Clear()
        {
            lock (_routes)
                _routes.Clear();
        }

        public void RegisterRoute(string path, string resource)
        {
            RegisterRoute(path, resource, null);
        }

        public void RegisterRoute(string path, string resource, Func<ConnectionContext, bool> handler)
        {
            lock (_routes)
                _routes[path] = new Route { Resource = resource, Handler = handler };
        }

        public bool ProvideResponse(ConnectionContext connectionContext)
        {
            var path = connectionContext.Request.Path ?? "";
            if (path.IndexOf('?') != -1)
                path = path.Substring(0, path.IndexOf('?'));

            Route route;
            lock (_routes)
                if (!_routes.TryGetValue(path, out route))
                    return false;

            if (route.Handler != null)
                return route.Handler(connectionContext);

            var assembly = GetType().Assembly;
            using (var resource = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + route.Resource))
            {
                if (resource == null)
                    return false;
                var content = new StringStream();
                resource.CopyTo(content);
                connectionContext.WriterStream.SetLength(0);
                content.Position = 0;
                content.CopyTo(connectionContext.WriterStream);
                connectionContext.Response.ContentType = MimeType.GetMimeType(System.IO.Path.GetExtension(path));
                connectionContext.Response.ContentLength = content.Length;
                connectionContext.DataToWriteExists = true;
            }
            return true;
        }
    }
}
