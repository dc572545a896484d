#!/bin/sh
# 编译替身, 启动 SQL Server 替身, fastcgi 和 nginx; 参数: 追加的 .sql
set -e
mkdir -p src/NorriTo/Bin
mcs -out:stubs/SqlServer.exe -r:System.Data -r:Mono.Data.Sqlite stubs/SqlServer.cs
mcs -t:library -out:src/NorriTo/Bin/SignInProfileProvider.dll -r:System.Web -r:System.Configuration stubs/SignInProfileProvider.cs
mono stubs/SqlServer.exe src/NorriTo/App_Data/NorriTo.sql "$@" &
fastcgi-mono-server4 /socket=tcp:127.0.0.1:9000 /applications=/:src/NorriTo &
exec nginx -p "$PWD" -c nginx.conf
