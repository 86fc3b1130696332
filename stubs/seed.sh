#!/usr/bin/env bash
# Lays out MelroRia's files in a working folder (default: the current one) from the stand-in
# data of stubs/data, each only where it is absent, so that saved settings stay.
# Windows' C:\MelroRia\... is C:/MelroRia/... under the working folder.
set -e
data=$(cd "$(dirname "$0")/data" && pwd)
cd "${1:-.}"
mkdir -p C:/MelroRia/Profile C:/MelroRia/User D:/MelroRia/Data/M1
[ -f C:/MelroRia/Profile/Cyverio.ini ] || cp "$data/Cyverio.ini" C:/MelroRia/Profile/
[ -f C:/MelroRia/User/User.mdb ] || sqlite3 C:/MelroRia/User/User.mdb < "$data/User.sql"
[ -f D:/MelroRia/Data/M1/CptSDUtl.mdb ] || sqlite3 D:/MelroRia/Data/M1/CptSDUtl.mdb < "$data/CptSDUtl.sql"
