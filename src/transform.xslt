<?xml version="1.0"?>
<!-- Turns a DBML database description into a C++/CLI header. Module1 adds the classname attribute
     and the Namespace elements in no XML namespace. The header is built as text, then written
     with disable-output-escaping, so that its < and > reach the XmlTextWriter unescaped. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:d="http://schemas.microsoft.com/linqtosql/dbml/2007">
<xsl:output method="text"/>

<xsl:template match="/">
  <xsl:variable name="header"><xsl:apply-templates select="d:Database"/></xsl:variable>
  <xsl:value-of select="$header" disable-output-escaping="yes"/>
</xsl:template>

<xsl:template match="d:Database">#pragma once
#using &lt;System.Data.Linq.dll&gt;

<xsl:for-each select="Namespace">namespace <xsl:value-of select="."/> {
</xsl:for-each>
using namespace System::Data::Linq;
<xsl:apply-templates select="d:Table"/>
public ref class <xsl:value-of select="@classname"/> : public DataContext
{
public:
    <xsl:value-of select="@classname"/>(System::String^ connection) : DataContext(connection) { }
<xsl:for-each select="d:Table">    property Table&lt;<xsl:value-of select="d:Type/@Name"/>^&gt;^ <xsl:value-of select="@Member"/>
    {
        Table&lt;<xsl:value-of select="d:Type/@Name"/>^&gt;^ get() { return GetTable&lt;<xsl:value-of select="d:Type/@Name"/>^&gt;(); }
    }
</xsl:for-each>};

<xsl:for-each select="Namespace">}
</xsl:for-each>
</xsl:template>

<xsl:template match="d:Table">
[Mapping::Table(Name="<xsl:value-of select="@Name"/>")]
public ref class <xsl:value-of select="d:Type/@Name"/>
{
public:
<xsl:apply-templates select="d:Type/d:Column"/>};
</xsl:template>

<!-- Reference types get ^; value types are wrapped in Nullable where CanBeNull="true". -->
<xsl:template match="d:Column">    [Mapping::Column(Name="<xsl:value-of select="@Name"/>"<xsl:if test="@IsPrimaryKey='true'">, IsPrimaryKey=true</xsl:if>)]
    property <xsl:choose>
    <xsl:when test="contains(' System.String System.Object System.Data.Linq.Binary System.Xml.Linq.XElement ', concat(' ', @Type, ' '))"><xsl:call-template name="type"/>^</xsl:when>
    <xsl:when test="@CanBeNull='true'">System::Nullable&lt;<xsl:call-template name="type"/>&gt;</xsl:when>
    <xsl:otherwise><xsl:call-template name="type"/></xsl:otherwise>
  </xsl:choose>
  <xsl:value-of select="concat(' ', @Name)"/>;
</xsl:template>

<!-- The Column's Type with each . written :: -->
<xsl:template name="type">
  <xsl:param name="type" select="@Type"/>
  <xsl:choose>
    <xsl:when test="contains($type, '.')">
      <xsl:value-of select="concat(substring-before($type, '.'), '::')"/>
      <xsl:call-template name="type">
        <xsl:with-param name="type" select="substring-after($type, '.')"/>
      </xsl:call-template>
    </xsl:when>
    <xsl:otherwise><xsl:value-of select="$type"/></xsl:otherwise>
  </xsl:choose>
</xsl:template>

</xsl:stylesheet>
