<%@ WebService Language="C#" Class="GardaLor.RENMEZO_SW_RetailOne" %>
