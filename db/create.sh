#!/bin/bash
# (Re)creates the two databases from the files beside this script.
#   db/create.sh [MELMELIN-name] [Historico-name]      (defaults MELMELIN, Historico)
# Each file holds its tables and seed rows, then a line "-- views and procedures",
# then its views and procedures. All tables of all files load first, then the rest, so a
# view may read another file's tables. db/historico*.sql go to the Historico database.
# Runs as a MariaDB user allowed to create databases (root by socket, or MYSQL_OPTS).
set -e
cd "$(dirname "$0")"
MEL=${1:-MELMELIN}; HIS=${2:-Historico}
ORDER="principal parametros admin start tabelas midia financeiro servicos inspecoes veiculo serpro sislit rqa relatorios alertas"
run() { mysql $MYSQL_OPTS --default-character-set=utf8mb4 "$@"; }
run -e "DROP DATABASE IF EXISTS \`$MEL\`; CREATE DATABASE \`$MEL\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
        DROP DATABASE IF EXISTS \`$HIS\`; CREATE DATABASE \`$HIS\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;"
files=""; for p in $ORDER; do [ -f $p.sql ] && files="$files $p.sql"; done
for f in *.sql; do case " $files " in *" $f "*) ;; *) files="$files $f";; esac; done
db() { case $1 in historico*) echo $HIS;; *) echo $MEL;; esac; }
for pass in 1 2; do
  for f in $files; do
    if [ $pass = 1 ]; then sed '/^-- views and procedures/,$d' $f; else sed -n '/^-- views and procedures/,$p' $f; fi \
      | run "$(db $f)" || { echo "db/create.sh: $f (pass $pass) failed" >&2; exit 1; }
  done
done
