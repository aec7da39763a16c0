#!/usr/bin/env bash
# Builds the whole solution and runs all tests under Mono, installing what is missing first.
# The tests reach "SQL Server" at 127.0.0.1:1433: the stand-in in stubs/SqlServer, which runs the T-SQL on
# PostgreSQL 15 (cluster 15/main), and RabbitMQ on 127.0.0.1:5672; Windows Forms controls need Xvfb.
# This script starts what is down and stops what it started.
set -euo pipefail
cd "$(dirname "$0")"

packages=()
command -v mono >/dev/null || packages+=(mono-complete)
command -v pg_ctlcluster >/dev/null && ls /usr/lib/postgresql/*/bin/postgres >/dev/null 2>&1 || packages+=(postgresql)
command -v xvfb-run >/dev/null || packages+=(xvfb)
command -v rabbitmq-server >/dev/null || packages+=(rabbitmq-server)
if [ ${#packages[@]} -gt 0 ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y "${packages[@]}" </dev/null
fi

started_pg=""
standin_pid=""
started_mq=""
cleanup() {
  if [ -n "$started_mq" ]; then rabbitmqctl stop >/dev/null 2>&1 || true; fi
  if [ -n "$standin_pid" ]; then kill "$standin_pid" 2>/dev/null || true; wait "$standin_pid" 2>/dev/null || true; fi
  if [ -n "$started_pg" ]; then pg_ctlcluster 15 main stop || true; fi
}
trap cleanup EXIT

# PostgreSQL: cluster 15/main, reachable over 127.0.0.1 with a password for role postgres
pg_lsclusters -h | grep -q '^15 \+main ' || pg_createcluster 15 main </dev/null
# The program leaves many connections open; each holds one on PostgreSQL through the stand-in
pg_conftool 15 main set max_connections 400
if ! pg_lsclusters -h | grep -q '^15 \+main .* online'; then
  pg_ctlcluster 15 main start
  started_pg=1
fi
pg_port=$(pg_lsclusters -h | awk '$1 == "15" && $2 == "main" { print $3 }')
for _ in $(seq 1 60); do pg_isready -q -h 127.0.0.1 -p "$pg_port" && break; sleep 0.5; done
(cd / && runuser -u postgres -- psql -q -p "$pg_port" -c "ALTER ROLE postgres PASSWORD 'standin'" </dev/null)

# The SQL Server stand-in, unless something already answers on 1433
if ! (echo >/dev/tcp/127.0.0.1/1433) 2>/dev/null; then
  dotnet build stubs/SqlServer/SqlServer.csproj -c Release -nologo -v q
  log="${TMPDIR:-/tmp}/sqlserver-standin.log"
  SQLSERVER_STANDIN_PG="Host=127.0.0.1;Port=$pg_port;Username=postgres;Password=standin" \
    dotnet stubs/SqlServer/bin/Release/net10.0/SqlServerStandIn.dll >"$log" 2>&1 </dev/null &
  standin_pid=$!
  for _ in $(seq 1 120); do
    (echo >/dev/tcp/127.0.0.1/1433) 2>/dev/null && break
    if ! kill -0 "$standin_pid" 2>/dev/null; then cat "$log"; echo "SQL Server stand-in did not start" >&2; exit 1; fi
    sleep 0.5
  done
fi

# RabbitMQ (the kitchen and alert messages), unless it already runs
if ! rabbitmqctl -q status >/dev/null 2>&1; then
  rabbitmq-server >"${TMPDIR:-/tmp}/rabbitmq.log" 2>&1 </dev/null &
  started_mq=1
  for _ in $(seq 1 60); do rabbitmqctl -q status >/dev/null 2>&1 && break; sleep 1; done
fi

xvfb-run -a dotnet test Selsanex.sln
