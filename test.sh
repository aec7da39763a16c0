#!/usr/bin/env bash
# Builds the whole solution and runs all tests under Mono, installing what is missing first.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mono >/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete
fi

dotnet test Selsanex.sln
