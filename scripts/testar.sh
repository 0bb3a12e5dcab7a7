#!/usr/bin/env bash
# Compila tudo e roda os testes contra um banco repositorio_teste criado do zero.
set -e
cd "$(dirname "$0")/.."
bash scripts/banco.sh
psql -h 127.0.0.1 -U postgres -q -c "drop database if exists repositorio_teste" -c "create database repositorio_teste"
psql -h 127.0.0.1 -U postgres -q -v ON_ERROR_STOP=1 -d repositorio_teste -f Repositorio.DAL/sql/schema.sql
dotnet build Repositorio.sln
xvfb-run -a dotnet test tests/Repositorio.Tests/Repositorio.Tests.csproj
