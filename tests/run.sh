#!/bin/bash
# 启动站点, 每个功能检查一次; 最后一行: N passed, N failed
cd "$(dirname "$0")/.."
log=$(mktemp)
setsid ./run.sh tests/orders.sql > "$log" 2>&1 &
trap "kill -- -$!" EXIT
site=http://127.0.0.1:8080/Common
for i in $(seq 90); do curl -sf -o /dev/null $site/ErrorPage/ErrorOperate.aspx && break; sleep 1; done
pass=0 fail=0
# 店主 7 所见的链接, 收件人, 商品和文件名
seen() { curl -s -i -b UserId=7 "$site/CommonInterface/$1" | grep -oE 'href="[^"]*"|Alice|Teapot|Cups|Rice|Salt|Soap|Wine|filename=\S*' | paste -sd ' '; }
check() { if [ "$2" = "$3" ]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAILED: $1: $2"; fi; }
check print "$(seen PrintOrders.aspx)" 'href="../../Medium.aspx?id=3" Alice Teapot Cups'
xls="filename=7-$(date +%Y%m%d).xls"
check excel "$(seen GetOrdersInExcel.aspx)" "$xls Teapot Alice Cups Alice Rice Salt Soap"
check deadline "$(seen 'GetOrdersInExcel.aspx?command=deadline&time=2026-06-01%2000:00:00')" "$xls Rice"
check deadline-now "$(seen 'GetOrdersInExcel.aspx?command=deadline')" "$xls Rice Salt"
check no-shop "$(curl -s -o /dev/null -L -b UserId=9 -w '%{http_code} %{url_effective}\n' "$site/CommonInterface/{PrintOrders,GetOrdersInExcel}.aspx" | uniq)" "200 $site/ErrorPage/ErrorOperate.aspx"
[ $fail = 0 ] || cat "$log"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
