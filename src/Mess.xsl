<?xml version="1.0" encoding="utf-8"?>
<!--
	Turns an execution plan (as BuildPlanXML writes it) into the HTML report that File, Print
	sends to the printer: the servers with their databases, then one row per script with the
	server.database columns it is checked for. Passwords are never copied into the report.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="xml" indent="yes" omit-xml-declaration="yes"/>

	<xsl:template match="/Plan">
		<html>
			<head>
				<title>MESS Execution Plan</title>
			</head>
			<body>
				<h1>MESS Execution Plan</h1>
				<p>Plan: <xsl:value-of select="@name"/></p>

				<h2>Servers</h2>
				<table border="1" cellpadding="2">
					<tr>
						<th>Server</th>
						<th>Description</th>
						<th>Databases</th>
					</tr>
					<xsl:for-each select="Servers/Server">
						<tr>
							<td><xsl:value-of select="@machine"/></td>
							<td><xsl:value-of select="@description"/></td>
							<td>
								<xsl:for-each select="Database/Name">
									<xsl:value-of select="."/>
									<xsl:if test="position() != last()">, </xsl:if>
								</xsl:for-each>
							</td>
						</tr>
					</xsl:for-each>
				</table>

				<h2>Scripts</h2>
				<table border="1" cellpadding="2">
					<tr>
						<th>Script</th>
						<th>Directory</th>
						<th>User</th>
						<th>Checked for</th>
					</tr>
					<xsl:for-each select="Scripts/Script">
						<tr>
							<td><xsl:value-of select="Name"/></td>
							<td><xsl:value-of select="Directory"/></td>
							<td><xsl:value-of select="User"/></td>
							<td>
								<xsl:for-each select="Databases/Name[translate(@checked, 'TRUE', 'true') = 'true']">
									<xsl:value-of select="."/>
									<xsl:if test="position() != last()">, </xsl:if>
								</xsl:for-each>
							</td>
						</tr>
					</xsl:for-each>
				</table>
				<p>Scripts: <xsl:value-of select="count(Scripts/Script)"/></p>
			</body>
		</html>
	</xsl:template>
</xsl:stylesheet>
