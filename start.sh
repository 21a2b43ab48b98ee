#!/usr/bin/env bash
# Starts what the back end needs on this machine: MariaDB with the News database (db/schema.sql loaded
# when the database isn't there yet), the SQL Server stand-in (stubs/SqlServer), and the example site
# (the library built into example/bin, served by Apache with mod_mono on 127.0.0.1:8080). Safe to run twice.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p logs
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start
fi
if ! mariadb -e "USE News" 2>/dev/null; then
    mariadb -e "CREATE DATABASE News CHARACTER SET utf8mb4;
        CREATE USER IF NOT EXISTS 'news'@'localhost' IDENTIFIED BY 'news';
        GRANT ALL ON News.* TO 'news'@'localhost';"
    mariadb News < db/schema.sql || { mariadb -e "DROP DATABASE News"; exit 1; }
fi

if ! listening 1433; then
    dotnet build stubs/SqlServer -c Release -o stubs/SqlServer/bin/out
    nohup dotnet stubs/SqlServer/bin/out/SqlServer.dll "Server=localhost;Database=News;User ID=news;Password=news" > logs/sqlserver.log 2>&1 &
    for i in $(seq 100); do listening 1433 && break; sleep 0.2; done
    listening 1433 || { cat logs/sqlserver.log; exit 1; }
fi

dotnet build BackEnd.csproj -o example/bin
if ! listening 8080; then
    # Apache and mod-mono-server run as www-data: they read the checkout and write example/upload
    mkdir -p example/upload
    chown www-data: example/upload
    chmod -R o+rX example
    dir=$PWD
    while [ "$dir" != / ]; do chmod o+x "$dir"; dir=$(dirname "$dir"); done
    EXAMPLE=$PWD/example LOGS=$PWD/logs apache2 -f "$PWD/example/apache.conf" -k start
fi
# Waits for the page: the first request compiles it, and the site restarts after the library changed
page_answers() { (exec 3<>/dev/tcp/127.0.0.1/8080 && printf 'GET / HTTP/1.0\r\nHost: 127.0.0.1\r\n\r\n' >&3 && head -1 <&3 | grep -q ' 200 ') 2>/dev/null; }
for i in $(seq 100); do page_answers && break; sleep 0.3; done
page_answers || { tail -20 logs/apache-error.log; exit 1; }
