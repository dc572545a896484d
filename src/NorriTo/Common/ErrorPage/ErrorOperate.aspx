<%@ Page Language="C#" %>
<html><body>操作失败。</body></html>
