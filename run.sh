#!/usr/bin/env bash
# Builds and runs the Retail One web service here (see README.md):
#   run.sh install   Debian packages the host and the stand-ins need
#   run.sh build     dotnet build of the service (output in web/bin)
#   run.sh start     HANA stand-in (MariaDB + stubs/RelaySQL), FastCGI host and nginx; prints the service URL
#   run.sh stop      stops what start started
#   run.sh test      build, start, run the tests under tests/, stop
set -euo pipefail
cd "$(dirname "$0")"
RAIZ=$PWD
DATOS=/var/lib/retailone
PUERTO_WEB=8080
PUERTO_MARIADB=3307
URL="http://127.0.0.1:$PUERTO_WEB/RENMEZO_SW_RetailOne.asmx"
BASES="NDB NDB2 RENMEZO_BD_LICENCIAMIENTOR1"  # the company database, the intercompany one (SO1_XM_ConsolaCentralConfiguracion.xml), the licensing one
MARIADB="mariadb --socket=$DATOS/mysql.sock -uroot"

instalar() {
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-runtime mono-devel mono-fastcgi-server4 nginx \
        mariadb-server unixodbc odbc-mariadb >/dev/null
}

compilar() {
    dotnet build RENMEZO_SW_RetailOne.csproj -nologo -v q
}

esperar() { # esperar <descripción> <comando>
    for _ in $(seq 1 240); do
        if eval "$2" >/dev/null 2>&1; then return 0; fi
        sleep 0.5
    done
    echo "$1 did not start" >&2
    return 1
}

iniciar() {
    [ "$(command -v fastcgi-mono-server4 mariadbd nginx mcs odbcinst | wc -l)" = 5 ] || instalar
    detener 2>/dev/null || true
    mkdir -p $DATOS/mysql $DATOS/odbc $DATOS/nginx $DATOS/FTP $DATOS/ConsolaCentral/{Entrada,Salida,Bitacora,Historicos} \
        $DATOS/Sincronizador/{Salida,Entrada,Bitacora}

    # HANA stand-in: MariaDB on a loopback port, the dialect relay on 127.0.0.1:3306 where the driver connects
    [ -d $DATOS/mysql/mysql ] || mariadb-install-db --user=root --datadir=$DATOS/mysql >/dev/null
    mariadbd --user=root --datadir=$DATOS/mysql --socket=$DATOS/mysql.sock --pid-file=$DATOS/mysql.pid \
        --bind-address=127.0.0.1 --port=$PUERTO_MARIADB --skip-log-bin --sql-mode=ANSI_QUOTES,PIPES_AS_CONCAT,NO_BACKSLASH_ESCAPES \
        --lower-case-table-names=1 --character-set-server=utf8mb4 >$DATOS/mysql.log 2>&1 &
    esperar MariaDB "$MARIADB -e 'SELECT 1'"
    for BD in $($MARIADB -N -e "SHOW DATABASES" | grep -vxE 'mysql|information_schema|performance_schema|sys'); do
        $MARIADB -e "DROP DATABASE \`$BD\`"
    done
    for BD in $BASES; do
        $MARIADB -e "CREATE DATABASE \`$BD\`"
        $MARIADB "$BD" < stubs/hana_schema.sql
    done
    # HANA's PUBLIC.SCHEMAS (schema names as HANA keeps them, upper case). The MariaDB driver ignores CS (HANA's current
    # schema) and stays in DATABASE=NDB: the licensing connection's tables (CS="RENMEZO_BD_LICENCIAMIENTOR1") are views
    # in NDB over that database's own.
    $MARIADB -e 'CREATE DATABASE "PUBLIC"; CREATE VIEW "PUBLIC"."SCHEMAS" AS SELECT UPPER("SCHEMA_NAME") "SCHEMA_NAME" FROM information_schema."SCHEMATA"'
    for TABLA in @RENMEZO_01ESTACIONESINS @RENMEZO_01LICENCIA; do
        $MARIADB NDB -e "DROP TABLE \"$TABLA\"; CREATE VIEW \"$TABLA\" AS SELECT * FROM \"RENMEZO_BD_LICENCIAMIENTOR1\".\"$TABLA\""
    done
    $MARIADB -e "DROP USER IF EXISTS ''@'localhost', ''@'$(hostname)'; CREATE USER IF NOT EXISTS 'RETAILONE'@'%' IDENTIFIED BY 'ClaveSQL123'; GRANT ALL ON *.* TO 'RETAILONE'@'%'"
    mcs -nologo -out:$DATOS/RelaySQL.exe stubs/RelaySQL/RelaySQL.cs
    nohup mono $DATOS/RelaySQL.exe 3306 $PUERTO_MARIADB >$DATOS/relay.log 2>&1 &
    echo $! > $DATOS/relay.pid
    esperar "SQL relay" "mariadb -h127.0.0.1 -P3306 -uRETAILONE -pClaveSQL123 -e 'SELECT TOP 1 1'"

    # stand-in for the product's exporter where the service starts it (Server.MapPath: web/), with the Mono runtime
    # under the exporter's name beside it (see the stand-in's header)
    mcs -nologo -r:System.IO.Compression -r:System.IO.Compression.FileSystem -out:web/RetailOneExportadorDatos.exe \
        stubs/RetailOneExportadorDatos/RetailOneExportadorDatos.cs
    cp "$(readlink -f "$(command -v mono)")" web/RetailOneExportadorDatos

    # HANA's ODBC driver name, given to the MariaDB driver
    sed "s#@LIBMAODBC@#$(ls /usr/lib/*/odbc/libmaodbc.so | head -1)#" stubs/odbcinst.ini > $DATOS/odbc/odbcinst.ini
    touch $DATOS/odbc/odbc.ini

    # Host: FastCGI Mono server behind nginx
    MONO_IOMAP=all ODBCSYSINI=$DATOS/odbc nohup fastcgi-mono-server4 /applications=/:$RAIZ/web \
        /socket=tcp:127.0.0.1:9000 >$DATOS/fastcgi.log 2>&1 &
    echo $! > $DATOS/fastcgi.pid
    cat > $DATOS/nginx/nginx.conf <<EOF
pid $DATOS/nginx/nginx.pid;
error_log $DATOS/nginx/error.log;
events {}
http {
    access_log off;
    client_max_body_size 200m;
    server {
        listen 127.0.0.1:$PUERTO_WEB;
        root $RAIZ/web;
        location / {
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_read_timeout 600;
        }
    }
}
EOF
    nginx -c $DATOS/nginx/nginx.conf -p $DATOS/nginx
    esperar "Web service" "curl -sf -X POST -H 'Content-Type: text/xml' -H 'SOAPAction: \"http://tempuri.org/VerificarConexion\"' \
        --data '<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><VerificarConexion xmlns=\"http://tempuri.org/\" /></soap:Body></soap:Envelope>' $URL"
    echo "Retail One web service: $URL"
}

detener() {
    [ -f $DATOS/nginx/nginx.pid ] && nginx -c $DATOS/nginx/nginx.conf -p $DATOS/nginx -s stop 2>/dev/null || true
    for P in fastcgi relay; do
        [ -f $DATOS/$P.pid ] && kill "$(cat $DATOS/$P.pid)" 2>/dev/null || true
        rm -f $DATOS/$P.pid
    done
    [ -f $DATOS/mysql.pid ] && kill "$(cat $DATOS/mysql.pid)" 2>/dev/null || true
    for _ in $(seq 1 60); do [ -e $DATOS/mysql.sock ] || break; sleep 0.5; done
}

probar() {
    compilar
    dotnet build tests/RENMEZO_SW_RetailOne.Tests.csproj -nologo -v q
    iniciar
    trap detener EXIT
    set +e
    RETAILONE_URL=$URL ODBCSYSINI=$DATOS/odbc mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
        tests/bin/RENMEZO_SW_RetailOne.Tests.dll -noshadow | tee $DATOS/pruebas.log
    RESULTADO=${PIPESTATUS[0]}
    set -e
    sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/p' $DATOS/pruebas.log | tail -1 |
        awk '{ print ($1 - $3 - $4) " passed, " ($2 + $3) " failed" }'
    return $RESULTADO
}

case "${1:-}" in
    install) instalar ;;
    build) compilar ;;
    start) compilar; iniciar ;;
    stop) detener ;;
    test) probar ;;
    *) echo "usage: $0 install|build|start|stop|test" >&2; exit 2 ;;
esac
