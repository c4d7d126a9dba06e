/*
 * Configures an OkHttpClient with connect and read timeouts, protocol redirects turned off and its
 * own connection pool, then prints each setting back.
 */
using System;
using Java.Util.Concurrent;
using Squareup.OkHttp;

var client = new OkHttpClient();
client.SetConnectTimeout(15, TimeUnit.Seconds);
client.SetReadTimeout(30, TimeUnit.Seconds);
var pool = new ConnectionPool(5, 300_000_000_000L);   // 5 idle connections kept alive 5 minutes (ns)
// SetFollowProtocolRedirects returns the client, which lets the pool setter be chained.
client.SetFollowProtocolRedirects(false).SetConnectionPool(pool);

Console.WriteLine($"ConnectTimeout: {client.ConnectTimeout} ms");
Console.WriteLine($"ReadTimeout: {client.ReadTimeout} ms");
Console.WriteLine($"FollowProtocolRedirects: {client.FollowProtocolRedirects}");
// A reference comparison: it is true only if the client holds the very pool object passed in.
Console.WriteLine($"ConnectionPool is the one set: {client.ConnectionPool == pool}");
Console.WriteLine($"ConnectionPool.ConnectionCount: {client.ConnectionPool.ConnectionCount}");
